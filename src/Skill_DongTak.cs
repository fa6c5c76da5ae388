/*
 * Boss skill that places the caster at (-5, 5) and resets its child boss weapon's hit counts.
 * While the animator sits on frame 0 during movement, it plays a voice and a sword-swing sound. It
 * fades out immediately when movement ends.
 */
using UnityEngine;

public class Skill_DongTak : Skill_BossSkillBase {

    private Skill_BossWeapon bossWeapon;

    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {

    }
    protected override void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
    }
    public override void ShowEffect() {
        base.ShowEffect();
        Position = Vector3.right * -5f + Vector3.up * 5f;

        // The weapon is looked up among the children once and cached for later casts.
        if (bossWeapon == null) {
            bossWeapon = GetComponentInChildren<Skill_BossWeapon>();
        }

        if (bossWeapon) {
            // Lets enemies struck on a previous cast be hit again.
            bossWeapon.TriggerListClear();
        }
    }
    public override void HideEffect() {
        base.HideEffect();
    }

    protected override void Moveing() {
        base.Moveing();
        if(Animator != null) {
            if(Animator.CurrentFrame == 0) {
                UnitySingleton<AudioManager>.instance.PlaySound("DongTakVoice02", false);
                UnitySingleton<AudioManager>.instance.PlaySound("DongTackLaserSwordSwing", false);
            }
        }
    }
    protected override void MoveEnd() {
        SpriteFadeAfterHide(0f, this.HideEffect);
    }

    protected override void Update() {
        base.Update();
    }
}
