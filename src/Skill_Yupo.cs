/*
 * Event boss that fades in after landing, then plays an attack whose event fires a breast-fire
 * effect before the boss blinks out. ShowEffect resets the weapon, hides the sprite and creates a
 * fresh breast-fire copy. Update waits for ground, fades the sprite in and calls
 * AlphaEventComplete, which starts "SkillAttack". EffectTriggered shows the copy,
 * BreastEndAnimation destroys it, and endAnimation starts the blink that ends in HideEffect.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

public class Skill_Yupo : Skill_BossSkillBase
{
    public float startPosX = 1;                                     // 유포 초기 위치.
    public float m_ShakeTime;                                       // 쉐이크 시간.
    public float stopXPos = 0;                                      // 이 위치에 도달하면 정지.

    public int damageCount = 0;                                     // 가슴에서 불이 발사되는 갯수.
    
    public GameObject breastfire = null;                            // 유포 가슴에 들어가는 불.
    private GameObject copyBreastFire = null;                       // 유포 가슴을 복제함.

    public Skill_BossWeapon bossWeapon;
    
    [SerializeField] 
    private bool isAttacking = false;                        // 유포가 가슴 발사하면 True;

    public override void ShowEffect()
    {
        base.ShowEffect();
        bossWeapon.TriggerListClear();
        // Starts fully transparent; the fade-in after landing makes it visible.
        Sprite.color = CustomColor.ZeroAlpha;
        Position = Vector3.right * startPosX + Vector3.up * 5;

        isAttacking = false;
        TK2DHelper.PlayAnimation(gameObject, "SkillMove");
        AudioManager.instance.PlaySound("YuPoFlying");
        
        // A new copy is made on each show and destroyed when its clip ends.
        copyBreastFire = ResourceManager.instance.LoadPrefap(breastfire, gameObject);
        copyBreastFire.SetActive(false);
        
        isMovePossible = false;
    }

    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        InGamePlayManager.instance.GETCamera.CameraShakeStart(CameraShakeType.Roll, false);
        copyBreastFire.gameObject.SetActive(true);
        // The copy reports its own completion to BreastEndAnimation, separately from the boss's
        // clip callbacks.
        copyBreastFire.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = BreastEndAnimation;
        copyBreastFire.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(0);

        AudioManager.instance.PlaySound("YuPoBreastFire");
    }

    protected override void endAnimation (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        base.endAnimation(arg1, arg2);
        StartCoroutine("SpriteScaleHide");
    }


    private void BreastEndAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        copyBreastFire.SetActive(false);
        Destroy(copyBreastFire);

        // 복사된 놈만 다시 비활성화 시킨다.(원래것은 비활성화 하지 말아야함)
        arg1.gameObject.SetActive(false);
    }    

    public override void HideEffect()
    {
        // Cancels any pending StopShake invoke and stops the camera shake started in
        // EffectTriggered.
        CancelInvoke("StopShake");
        InGamePlayManager.instance.GETCamera.CameraShakeStop(0.01f);
        base.HideEffect();
    }


    private void AlphaEventComplete()
    {
        // The check keeps a repeated callback from restarting the attack clip.
        if (!TK2DHelper.IsPlaying (gameObject, "SkillAttack"))
        {
            TK2DHelper.PlayAnimation (gameObject, "SkillAttack");
            AudioManager.instance.PlaySound("YuPoVoice01");
        }
    }

    protected override void Update () {

        // 가슴에 있는 애 SortingOrder 조절.
        if (copyBreastFire != null && copyBreastFire.activeSelf)
        {
            // Runs every frame while the copy is active, so it follows the boss's current sorting
            // order.
            tk2dSprite breastFireSprite = copyBreastFire.GetComponent<tk2dSprite>();
            if (breastFireSprite)
            {
                // +1 하는거는 유포보다 무조건 +1앞에 그려줄려고 한다.
                breastFireSprite.SortingOrder = this.Sprite.SortingOrder + 1;
            }
        }

        // isAttacking is set on landing, so the landing step below runs once per show.
        if (isAttacking)
            return;
        
        if (gcInstance != null && gcInstance.isGrounded)
        {
            // 공격이 가능 상태임.
            isMovePossible = true;
            // Kinematic from landing on; SpriteScaleHide turns this off again just before hiding.
            rigidbody2D.isKinematic = true;
            isAttacking = true;
            // Fades alpha in over 0.5 and then calls AlphaEventComplete by name.
            TK2DHelper.SpriteAddAlpha(Sprite, 0.5f, "AlphaEventComplete");
        }

    }

    private IEnumerator SpriteScaleHide()
    {
        // Same blink as the other bosses: twelve alternating steps of 0.025 seconds, six of them
        // white, about 0.3 seconds in all.
        float fDelay = 0.025f;
        int fadeCounter = 0;
        bool isClear = true;
        while(fadeCounter < 6)
        {
            tk2dSprite yupoSprite = GetComponent<tk2dSprite>();
            if(isClear)
            {
                TK2DHelper.instance.SetColor(yupoSprite, Color.clear);
            }
            else
            {
                TK2DHelper.instance.SetColor(yupoSprite, Color.white);
                fadeCounter++;
            }
            isClear = !isClear;

            yield return new WaitForSeconds(fDelay);
        }

        rigidbody2D.isKinematic = false;
        HideEffect();
    }

}
