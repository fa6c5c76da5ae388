/*
 * Tank boss skill. It enters at (-5, 5) running LeftRun with a run sound, and switches once to
 * SkillAttack when the base movement ends. Once that attack has started and an animation ends
 * while grounded, it fades out with no delay; HideEffect stops the run sound.
 */
using UnityEngine;

public class Skill_DTank : Skill_BossSkillBase {

	private bool isStopAttack = false;

	public override void ShowEffect () {
		base.ShowEffect ();
		// Cleared on each cast so that MoveEnd can start the attack again.
		isStopAttack = false;
		Position = Vector3.right * -5f + Vector3.up * 5f;
		UnitySingleton<AudioManager>.instance.PlaySound ("DTankRun", false);
		TK2DHelper.PlayAnimation(gameObject, "LeftRun");
	}

	protected override void EffectTriggered (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
		base.EffectTriggered (arg1, arg2, arg3);
	}

	protected override void endAnimation (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		if (gcInstance != null && gcInstance.isGrounded &&
		   isStopAttack) {
			SpriteFadeAfterHide (0f, this.HideEffect);
		}
	}

	public override void HideEffect () {
		UnitySingleton<AudioManager>.instance.StopSound ("DTankRun");
		base.HideEffect ();
	}

	protected override void OnTriggerEnter2D (Collider2D other) {
		base.OnTriggerEnter2D (other);
	}

	protected override void MoveEnd () {
		// Keeps repeated MoveEnd calls from restarting the attack or replaying its fire sound.
		if(isStopAttack == true) {
			return;
		}
		if(TK2DHelper.IsPlaying(gameObject, "SkillAttack") == false) {
			isStopAttack = true;
			TK2DHelper.PlayAnimation (gameObject, "SkillAttack");
			UnitySingleton<AudioManager>.instance.PlaySound ("DTankFireAttackSuccess", false);
		}
	}

	protected override void Update () {
		base.Update ();
	}
}
