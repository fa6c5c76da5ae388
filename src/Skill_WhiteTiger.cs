/*
 * Tiger skill in stages. ShowEffect plays a cry, resets colours and restarts the head's position
 * tween. When TigerHeadAppearEventEnd is called, the head shakes, then fades and scales, and after
 * mfAppearRunningTime the running effect starts. The run effect's rigidbody is pushed right every
 * frame until enough pushes have happened and it has passed EndPositionX. HideEffect then resets
 * velocity, position and head scale for the next use.
 */
using System.Collections;
using UnityEngine;

public class Skill_WhiteTiger : Skill_Base
{
	public tk2dSprite mSpriteTigerHaed;

	public EffectDamageBase mRunEffect;

	private Transform mTranTigerHead;

	public float mfShakeSpeed = 0.1f;

	public int shakeCount = 2;

	private Vector3 runningAnimationBasePosition;

	public float[] shakePosX;

	public float mfTigerHeadAlphaSubTime = 1f;

	public float mfRunningSpriteAlphaSubTime = 1f;

	public float mfAppearRunningTime = 0.3f;

	public float mfRunningAcceleration = 30f;

	public int mfRunningAccelerationTImes = 10;

	public float EndPositionX;

	protected override void AwakeInit()
	{
		base.AwakeInit();
		// An empty shake table falls back to offsets 0 and -0.02, so the head jitters 0.02 left
		// and back.
		if (this.shakePosX.Length == 0)
		{
			this.shakePosX = new float[]
			{
				0f,
				-0.02f
			};
		}
		this.mTranTigerHead = this.mSpriteTigerHaed.transform;
		this.runningAnimationBasePosition = this.mRunEffect.transform.localPosition;
	}

	public override void ShowEffect()
	{
		base.ShowEffect();
		UnitySingleton<AudioManager>.instance.PlaySound("TigerCry", false, 0f);
		Color color = Color.white;
		this.mSpriteTigerHaed.color = color;
		this.mRunEffect.Sprite.color = color;
		NGUIHelper.ResetUITween(this.mSpriteTigerHaed.GetComponent<TweenPosition>(), true, false, 0f, true);
	}

	public void TigerHeadAppearEventEnd()
	{
		base.StartCoroutine(this.ShakeTigerHead());
		// Cancelling first leaves a single pending run start if this is called twice.
		if (base.IsInvoking("TigerRunnigStart"))
		{
			base.CancelInvoke("TigerRunnigStart");
		}
		base.Invoke("TigerRunnigStart", this.mfAppearRunningTime);
	}

	private IEnumerator ShakeTigerHead()
	{
		int count = 0;
		Vector3 pos = this.mTranTigerHead.position;
		int MaxCount = this.shakePosX.Length;
		// The shake stops once count exceeds shakeCount times the table length. With 2 and 2
		// offsets that is 5 moves, each after an mfShakeSpeed wait.
		int waitCount = this.shakeCount * MaxCount;
		while (true)
		{
			yield return new WaitForSeconds(this.mfShakeSpeed);
			this.mTranTigerHead.position = pos + Vector3.right * this.shakePosX[count % MaxCount];
			count++;
			if (count > waitCount)
			{
				break;
			}
		}
		TK2DHelper.SpriteSubAlpha(this.mSpriteTigerHaed, this.mfTigerHeadAlphaSubTime, null, false, null);
		NGUIHelper.ResetUITween(this.mSpriteTigerHaed.GetComponent<TweenScale>(), true, false, 0f, true);
		yield break;
	}

	private void TigerRunnigStart()
	{
		tk2dSprite component = this.mRunEffect.GetComponent<tk2dSprite>();
		if (component)
		{
			GameObject gETBoss = UnitySingleton<InGamePlayManager>.instance.GETBoss;
			if (gETBoss != null)
			{
				tk2dSprite component2 = gETBoss.GetComponent<tk2dSprite>();
				if (component2)
				{
					// The run draws one layer above the boss when a boss with a sprite exists.
					component.SortingOrder = component2.SortingOrder + 1;
				}
			}
		}
		Rigidbody2D rigidbody2D = this.mRunEffect.rigidbody2D;
		this.mRunEffect.gameObject.SetActive(true);
		this.mRunEffect.ShowEffect();
		this.mRunEffect.SetDamage((int)this.m_iBaseValue, false, this.m_Velocity);
		base.StartCoroutine(this.RunningAccelerationAdd(rigidbody2D));
		TK2DHelper.SpriteSubAlpha(this.mRunEffect.Sprite, this.mfRunningSpriteAlphaSubTime, null, false, null);
	}

	private IEnumerator RunningAccelerationAdd(Rigidbody2D rig)
	{
		int count = 0;
		while (true)
		{
			yield return null;
			rig.AddForce(Vector2.right * this.mfRunningAcceleration);
			count++;
			// Both conditions must hold: at least mfRunningAccelerationTImes frames of force, and
			// the effect past EndPositionX.
			if (count >= this.mfRunningAccelerationTImes && this.mRunEffect.transform.position.x > this.EndPositionX)
			{
				break;
			}
		}
		this.HideEffect();
		yield break;
	}

	public override void HideEffect()
	{
		base.HideEffect();
		this.mRunEffect.HideEffect();
		this.mRunEffect.rigidbody2D.velocity = Vector3.zero;
		// Restores the local position captured in AwakeInit so the next run starts from the same
		// place.
		this.mRunEffect.transform.localPosition = this.runningAnimationBasePosition;
		this.mSpriteTigerHaed.transform.localScale = Vector3.one;
		this.mSpriteTigerHaed.GetComponent<TweenScale>().enabled = false;
	}
}
