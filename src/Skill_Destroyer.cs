/*
 * Plays a skill monster's attack clip a set number of times once it lands, then fades the monster
 * out and hides it. ShowEffect arms the object and works out the clip name prefix. Update waits
 * for the GroundChecker to report ground, then starts the first play. endAnimation counts finished
 * plays and either replays the clip or fades out. HideEffect clears the flag so ShowEffect can run
 * again.
 */
using System;
using UnityEngine;
using LANVAREX;


/// <summary>
/// 스킬 스테이지 3 - T-800
/// </summary>
public class Skill_Destroyer : Skill_SpecialMonsterBase
{

    /// <summary>
    /// Set by ShowEffect and cleared by HideEffect; it blocks a second ShowEffect while a run is in
    /// progress.
    /// </summary>
    private bool isActivate;
    private GroundChecker groundChecker;
    
    /// <summary>
    /// Total number of times the attack clip plays; a value of 0 or 1 still gives one play.
    /// </summary>
    public int attackCount;
    
    private bool isAttack = false;
    private int currentAttackCount = 1;
    private string cacheName = string.Empty;


    protected override void Init()
    {

    }

    public override void ShowEffect()
    {
        if (isActivate) return;

        isAttack = false;

        if (groundChecker == null)
        {
            groundChecker = gameObject.AddComponent<GroundChecker>();
        }

        isActivate = true;
        TableSkillCard tableSkillCard = EquipItemManager.instance.GetEquipingSkillCard();  // 착용된 케릭터에서 정보를 갖고 온다.
        if (gameObject.name.Contains (tableSkillCard.replaceName))
        {
            int replaceIndex = gameObject.name.IndexOf (tableSkillCard.replaceName);
            // Keeps the part of the object name before replaceName and uses it as the prefix in
            // "<prefix>_SkillAttack". If the name lacks replaceName, the prefix from an earlier
            // run stays.
            cacheName = gameObject.name.Substring (0, replaceIndex);
            gameObject.layer = LayerNumber.NPC_SKILL;
        }

        currentAttackCount = 1;
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
    }
    protected override void Update () {

        if (groundChecker != null && groundChecker.isGrounded)
        {
            // isAttack lets the clip start only once per run; ShowEffect resets it.
            if (isAttack)
                return;

            isAttack = true;
            // The handlers are replaced, not added, so only this class's completion and event
            // callbacks run for the clip.
            Animator.AnimationCompleted = null;
            Animator.AnimationCompleted = endAnimation;
            Animator.AnimationEventTriggered = null;
            Animator.AnimationEventTriggered = EffectTriggered;
            Animator.PlayFromFrame (string.Format ("{0}_{1}", cacheName, "SkillAttack"), 0);
        }
    }

    protected override void LateUpdate () {

    }


    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        AudioManager.instance.PlaySound("Punch02");
    }

    protected override void endAnimation (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        currentAttackCount += 1;
        // Example with attackCount 3: the count starts at 1, completions raise it to 2 and 3 and
        // the clip replays each time, then 4 fades the object out after three plays.
        if (currentAttackCount <= attackCount)
        {
            Animator.PlayFromFrame (string.Format ("{0}_{1}", cacheName, "SkillAttack"), 0);
            return;
        }
        else
        {
            SpriteFadeAfterHide (0.0f, HideEffect);
        }
    }
    
    public override void HideEffect()
    {
        isActivate = false;
        base.HideEffect();
    }
}
