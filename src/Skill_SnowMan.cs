/*
 * Event boss that drops in and plays an attack with a camera quake; when a clip ends on the ground
 * it releases rolling snowballs and fades out. ShowEffect resets the boss and places it. MoveEnd
 * starts the attack clip once per run. EffectTriggered plays sounds and a vertical shake through
 * PlayBossCameraShake. endAnimation loads or reuses the summon group and activates every snowball
 * under its first child. Each snowball gets a cleared weapon hit list and a Skill_SnowManSnowBall
 * mover.
 */
using UnityEngine;
using LANVAREX;


/// <summary>
/// 스킬 이벤트 보스 - 눈덩이몬 {2,3}
/// </summary>
public class Skill_SnowMan : Skill_BossSkillBase
{
    /// <summary>
    /// Shake settings: PlayBossCameraShake picks the ranges by shake type and passes the rest
    /// straight to DoShake.
    /// </summary>
    public float shakeVerticalRange;
    public float shakeHorizontalRange;
    public float shakeRollingRange;
    public float shakeRotateRange;
    public float shakeDistance;
    public float shakeSpeed;
    public float shakeDecay;
    public int shakesNumberOf;

    /// <summary>
    /// Serialized, so the last computed amounts are kept; a shake type outside the three handled
    /// cases reuses them unchanged.
    /// </summary>
    [SerializeField] private Vector3 shakeRotationAmount;
    [SerializeField] private Vector3 shakeAmount;

    private Transform summonNpc = null;
    public Vector3 summonAddPos = Vector3.zero;

    private GameObject summonGroup =null;
    /// <summary>
    /// Guards MoveEnd so the attack clip starts only once per ShowEffect.
    /// </summary>
    private bool isStopAttack;
    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        base.EffectTriggered(arg1, arg2, arg3);

        AudioManager.instance.PlaySound("SnowManVoice01");
        AudioManager.instance.PlaySound("SnowManEarthQuake");
        
        PlayBossCameraShake(LANVAREX.CameraShakeType.Vertical);
    }

    public void PlayBossCameraShake(LANVAREX.CameraShakeType type)
    {
        // A running shake is cancelled first so only the new one runs.
        if (InGamePlayManager.instance.GETCamera.GETCameraCustomShake.IsShaking())
            InGamePlayManager.instance.GETCamera.GETCameraCustomShake.DoCancelShake();

        InGamePlayManager.instance.GETCamera.CustomCameraBegin();

        
        switch (type)
        {
            case CameraShakeType.Vertical : 
                {
                    shakeAmount = Vector3.up * this.shakeVerticalRange;
                    shakeRotationAmount = Vector3.up * this.shakeRotateRange;
                    break;
                }
            case CameraShakeType.Horizontal: 
                {
                    shakeAmount = Vector3.right * this.shakeHorizontalRange;
                    shakeRotationAmount = Vector3.right * this.shakeRotateRange;
                    break;
                }
            case CameraShakeType.Roll:
                {
                    // Roll moves along both axes by the same range; with shakeRollingRange 0.2 the
                    // amount is (0.2, 0.2, 0).
                    shakeAmount = Vector3.right * this.shakeRollingRange + Vector3.up * this.shakeRollingRange;
                    shakeRotationAmount = Vector3.right * this.shakeRotateRange + Vector3.up * this.shakeRotateRange;
                    break;
                }
        }

        InGamePlayManager.instance.GETCamera.GETCameraCustomShake.DoShake(this.shakesNumberOf,
                                                                          this.shakeAmount,
                                                                          this.shakeRotationAmount,
                                                                          this.shakeDistance,
                                                                          this.shakeSpeed,
                                                                          this.shakeDecay,
                                                                          0f,
                                                                          false,
                                                                          null);

    }


    protected override void endAnimation (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Acts only while grounded; a clip end off the ground releases no snowballs.
        if (gcInstance != null && gcInstance.isGrounded)
        {
            AudioManager.instance.PlaySound("SnowBallRollling", true);
            // The looping sound started above is stopped by each snowball's OnDisable.
            SpriteFadeAfterHide(1.0f, HideEffect);

            Transform summonTransform = GETSummonNPC();

            // Every child of the returned transform is treated as one snowball.
            for (int i = 0; i < summonTransform.transform.childCount; i++)
            {
                Transform currentSnowball = summonTransform.GetChild(i);
                if (currentSnowball != null)
                {
                    currentSnowball.gameObject.SetActive(true);
                    // Scale is set back to 2 on each release.
                    currentSnowball.localScale = new Vector3(2, 2, 2);
                    Skill_BossWeapon weapon = currentSnowball.GetComponentInChildren<Skill_BossWeapon> ();
                    if (weapon)
                    {
                        // Clears the weapon's trigger list so each release starts with an empty
                        // list.
                        weapon.TriggerListClear ();
                    }

                    Skill_SnowManSnowBall snowBallScript = currentSnowball.GetComponent<Skill_SnowManSnowBall>();
                    // The mover is added on first use and re-enabled on later runs, since it
                    // disables itself when it finishes.
                    if (snowBallScript == null)
                        currentSnowball.gameObject.AddComponent<Skill_SnowManSnowBall>();
                    else
                        snowBallScript.enabled = true;

                    tk2dSprite sprite = currentSnowball.GetComponent<tk2dSprite> ();

                    if (sprite != null)
                    {
                        // Draws each snowball one order in front of the boss.
                        sprite.SortingOrder = gameObject.GetComponent<tk2dSprite> ().SortingOrder + 1;

                    }

                }
            }
        }
    }

    /// <summary>
    /// Loads the summon group once, under the NPC group, from a path built with this object's name;
    /// later calls move the existing group back to the origin. It then returns the child named "0",
    /// placed at summonAddPos.
    /// </summary>
    protected Transform GETSummonNPC()
    {
        summonNpc = null;
        if (summonGroup == null)
        {
            summonGroup = ResourceManager.instance.LoadPrefap(string.Format("{0}SummonEvent_{1}_Skill",LANVAREX.TK2DResourcesPath.BossEventPath, gameObject.name), Groups.instance.GETNPCGroup);
        }
        else
        {
            summonGroup.transform.position = Vector3.zero;
        }

        int order = 0;
        summonNpc = summonGroup.transform.FindChild(order.ToString());
        summonNpc.transform.position = summonAddPos;

        return summonNpc;
    }


    
    public override void ShowEffect()
    {
        base.ShowEffect();
        Debug.Log("SnowMan Play ShowEffect In");
        isStopAttack = false;
        // Revert is played here; the attack clip starts later from MoveEnd.
        TK2DHelper.PlayAnimation(gameObject, "Revert");

        Position = new Vector3(-6, 5, 0);
    }


    protected override void Moveing()
    {
        base.Moveing();
    }

    protected override void MoveEnd()
    {
        if (isStopAttack)
            return;

        Debug.Log("SnowMan MoveEnd In");
        isStopAttack = true;
        TK2DHelper.PlayAnimation(gameObject, "SkillAttack");
        
    }
}
