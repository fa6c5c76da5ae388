/*
 * Dash boss skill. It clears its weapon's hit counts, then enters at (-5, 5) playing DashAttackIng
 * with a voice line. When movement ends it switches once to SkillAttack with drill and voice
 * sounds. After that animation ends it waits beforeHideWaitTime and then fades out.
 */
using UnityEngine;

public class Skill_Hwaung : Skill_BossSkillBase {

    public Skill_BossWeapon bossWeapon;

	public enum EffectSelect {
		PUNCH_EFFECT,

		CUT_EFFECT,

		NONE
	}
	protected Skill_EffectController effectController;
	protected AttackSlowTimeController timeController;

	public Skill_MonsterWeapon.EffectSelect selectEffect = Skill_MonsterWeapon.EffectSelect.NONE;

	private bool isStopAttack = false;
	public TransformationGameSpeed effectHoldSpeed = new TransformationGameSpeed(LANVAREX.GameSpeed.XM2, 0.35f);
	public float beforeHideWaitTime = 0.5f;

	public override void ShowEffect () {
        base.ShowEffect();
        bossWeapon.TriggerListClear();
        isStopAttack = false;
        Position = Vector3.right * -5f + Vector3.up * 5f;
        TK2DHelper.PlayAnimation(gameObject, "DashAttackIng");
        UnitySingleton<AudioManager>.instance.PlaySound("HwaUngVoice01", false);

        // The effect and slow-time controllers are added on the first cast only, so repeated casts
        // reuse the same components.
        if (effectController == null) {
            effectController = gameObject.AddComponent<Skill_EffectController>();
        }
        if (timeController == null) {
            timeController = gameObject.AddComponent<AttackSlowTimeController>();
        }
    }
	public override void HideEffect () {
		base.HideEffect();
	}
	protected override void EffectTriggered (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
		base.EffectTriggered (arg1, arg2, arg3);
		// Re-sorts this sprite each time an animation event fires.
		UnitySingleton<EffectManager>.instance.tk2dSortLayer(Sprite);
    }

    protected override void endAnimation (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		if (isStopAttack) {
			SpriteFadeAfterHide(beforeHideWaitTime, this.HideEffect);
		}
	}

	protected override void Moveing () {
		base.Moveing ();

    }

    protected override void MoveEnd() {
        // Reset in ShowEffect, this flag keeps MoveEnd from restarting the attack within one cast.
        // endAnimation only hides the skill once the flag is set.
        if (isStopAttack) {
            return;
        }

        if (TK2DHelper.IsPlaying (gameObject, "SkillAttack") == false) {
			isStopAttack = true;
            UnitySingleton<AudioManager>.instance.PlaySound ("HwaungDrillAttack", false);
			UnitySingleton<AudioManager>.instance.PlaySound ("HwaUngVoice02", false);
			TK2DHelper.PlayAnimation(gameObject, "SkillAttack");
		}

    }
	protected override void Update() {
		base.Update();
    }
}
