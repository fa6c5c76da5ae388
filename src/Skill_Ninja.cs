/*
 * Ninja special monster. ShowEffect makes the body kinematic, adds a ground checker, hooks
 * animation callbacks and plays the clip from frame 0. Once the clip completes, Update moves it
 * right and down each frame until grounded, then fades it out. HideEffect restores physics.
 */
using System;
using UnityEngine;

public class Skill_Ninja : Skill_SpecialMonsterBase
{
	private GroundChecker gcInstance;

	private bool isAttackStart;

	private bool isGround;

	public float fxMoveSpeed;

	public float fyMoveSpeed;

	public override void ShowEffect()
	{
		// Calls are ignored while the dive phase after the clip is running.
		if (this.isAttackStart)
		{
			return;
		}
		this.isGround = false;
		this.isAttackStart = false;
		base.rigidbody2D.isKinematic = true;
		if (this.gcInstance == null)
		{
			this.gcInstance = base.gameObject.AddComponent<GroundChecker>();
		}
		this.Animator.AnimationEventTriggered = null;
		this.Animator.AnimationEventTriggered = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>(this.NinjaTrigger);
		this.Animator.AnimationCompleted = null;
		this.Animator.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(this.NinjaAnimationComplete);
		this.Animator.PlayFromFrame(0);
	}

	public override void HideEffect()
	{
		base.rigidbody2D.isKinematic = false;
		base.HideEffect();
	}

	private void NinjaTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		UnitySingleton<AudioManager>.instance.StopSound("Sword01");
	}

	private void NinjaAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		this.isAttackStart = true;
	}

	protected override void Update()
	{
		base.Update();
		if (this.isGround)
		{
			return;
		}
		if (this.isAttackStart)
		{
			if (this.gcInstance != null && !this.gcInstance.isGrounded)
			{
				float moveX = this.fxMoveSpeed * Time.deltaTime;
				// x scales with deltaTime while y scales with fixedDeltaTime, so the downward step
				// per Update is the same regardless of frame time.
				float moveY = -this.fyMoveSpeed * Time.fixedDeltaTime;
				base.transform.Translate(new Vector3(moveX, moveY, 0f));
			}
			else
			{
				// isGround blocks further dive logic until the next ShowEffect clears it.
				this.isGround = true;
				this.isAttackStart = false;
				base.SpriteFadeAfterHide(0f, new Action(this.HideEffect));
			}
		}
	}
}
