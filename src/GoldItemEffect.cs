/*
 * Gold pickup effect. On show it resets its sprite to opaque white, fades it out over AlphaTime
 * and then calls HideEffect, while tweening it upward by UpPosY from its local position.
 */
using UnityEngine;

/// <summary>
/// ゴールド取得時のエフェクト
/// </summary>
public class GoldItemEffect : ItemEffectBase {

	public float UpPosY = 0.2f;

	TweenPosition mSpriteTweenPosition = null;

	protected override void AwakeInit()
	{
		base.AwakeInit();

		mSpriteTweenPosition	= Sprite.GetComponent<TweenPosition>();
	}

	public override void ShowEffect()
	{
		base.ShowEffect();

		Sprite.color			= Color.white;
		
		TK2DHelper.SpriteSubAlpha(Sprite, AlphaTime, "HideEffect");

		Vector3 oldAxis			= transform.localPosition;

		// With the default UpPosY, a local y of 1.0 rises to 1.2.
		NGUIHelper.SetTweenPosition(mSpriteTweenPosition, oldAxis, oldAxis + Vector3.up * UpPosY, AlphaTime);
	}

	public override void HideEffect()
	{
		base.HideEffect();
	}

	void Update()
	{}
}
