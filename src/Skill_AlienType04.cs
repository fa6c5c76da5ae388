/*
 * A special-monster skill that plays an idle clip when shown. It then waits until a GroundChecker
 * it adds reports ground, and switches to an attack clip. When that clip's "Attack" frame event
 * fires, the object moves right each frame until its local x passes moveEndXPos, and then it is
 * deactivated. Deactivation runs OnDisable, which calls HideEffect and clears isActivate so a
 * later ShowEffect can start over.
 */
using UnityEngine;
using LANVAREX;

public class Skill_AlienType04 : Skill_SpecialMonsterBase
{
    public float moveSpeed;
    public float moveEndXPos;
    private GroundChecker groundChecker;
    private bool isActivate;
    private bool isOnlyOnceInit;
    private bool isMove;
    
    public override void ShowEffect()
    {
        // isActivate makes a second ShowEffect during an active run do nothing.
        if (isActivate)
        {
            return;
        }
        isMove = false;
        isActivate = true;
        isOnlyOnceInit = false;
        if(groundChecker == null)
        {
            groundChecker = gameObject.AddComponent<GroundChecker>();
        }
        TableSkillCard skillInfo = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
        // When the name contains the equipped card's replaceName, everything from that text on is
        // cut off, so a name "Alien04_X" with replaceName "_X" becomes "Alien04". The trimmed name
        // is the prefix of the clip names built below.
        if (gameObject.name.Contains(skillInfo.replaceName))
        {
            int nameIndex = gameObject.name.IndexOf(skillInfo.replaceName);
            gameObject.name = gameObject.name.Substring(0, nameIndex);
            gameObject.layer = LayerNumber.NPC_SKILL;
        }
        Animator.PlayFromFrame(string.Format("{0}_{1}", gameObject.name, "SkillIdle"), 0);
        UnitySingleton<AudioManager>.instance.PlaySound("Wind2", false, 0f);
    }

    public override void HideEffect()
    {
        isActivate = false;
        base.HideEffect();
    }

    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
    }

    protected override void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
    }

    private void AlienType04Trigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if(arg2.frames[arg3].eventInfo == "Attack")
        {
            UnitySingleton<AudioManager>.instance.PlaySound("Sword04", false, 0f);
            isMove = true;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (groundChecker != null && groundChecker.isGrounded)
        {
            // isOnlyOnceInit is reset in ShowEffect, so the clip swap happens only on the first
            // grounded frame of each showing. Clearing both callbacks first drops any earlier
            // handlers, so AlienType04Trigger alone receives frame events.
            if(!isOnlyOnceInit)
            {
                isOnlyOnceInit = true;
                Animator.AnimationCompleted = null;
                Animator.AnimationEventTriggered = null;

                Animator.AnimationEventTriggered = AlienType04Trigger;
                Animator.PlayFromFrame(string.Format("{0}_{1}", gameObject.name, "SkillAttack"), 0);
            }
            if(isMove)
            {
                // The end test reads local x, but the step below moves the world position.
                if(transform.localPosition.x > moveEndXPos)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    transform.position += (Vector3.right * (moveSpeed * Time.deltaTime));
                }
            }
        }
    }

    void OnDisable()
    {
        HideEffect();
    }

    /// <summary>
    /// The empty override keeps the base LateUpdate from running for this skill.
    /// </summary>
    protected override void LateUpdate()
    {
    }
}
