/*
 * Single dagger projectile. Shot activates it at the player's position and applies damage. It then
 * tweens the dagger horizontally from a randomly offset start to the tween's preset end x and
 * plays its animation.
 */
using System;
using UnityEngine;

public class OniDagger : EffectDamageBase
{
	private TweenPosition m_tweenPosition;

	protected override void AwakeInit()
	{
		base.AwakeInit();
		this.m_tweenPosition = base.GetComponent<TweenPosition>();
		this.m_isHide = true;
	}

	public void Shot(float time, int damage, float invervalPosY, Vector3 createPos, Vector2 velocity)
	{
		base.gameObject.SetActive(true);
		base.transform.position = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position;
		this.SetDamage(damage, false, velocity);
		// The same random offset goes on both tween ends, so the dagger travels level. For
		// example, invervalPosY 1 gives an offset anywhere in [-1, 1].
		float num = UnityEngine.Random.Range(-invervalPosY, invervalPosY);
		Vector3 from = base.transform.localPosition + Vector3.up * num + createPos;
		Vector3 to = Vector3.right * this.m_tweenPosition.to.x + Vector3.up * (base.transform.localPosition.y + num);
		NGUIHelper.SetTweenPosition(this.m_tweenPosition, from, to, time);
		this.Animator.Play();
	}
}
