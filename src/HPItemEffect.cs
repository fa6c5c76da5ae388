/*
 * HP pickup effect that, on each show, restarts a fading, scaling circle sprite and a fading,
 * rising text label, all timed by AlphaTime.
 */
using UnityEngine;

/// <summary>
/// 体力回復アイテム獲得時のエフェクト
/// </summary>
public class HPItemEffect : ItemEffectBase {

	public tk2dSprite	mLifeCircleSprite;
	public tk2dTextMesh	mTk2dText;
	public float		StartAlphaValue					= 0.7f;

	TweenScale			mSpriteTweenScale				= null;
	TweenPosition		mTextTweenPosition				= null;

	Color				baseTextColor;

	protected override void AwakeInit()
	{
		base.AwakeInit();

		mSpriteTweenScale			= mLifeCircleSprite.GetComponent<TweenScale>();
		// Tween durations are copied only once here, so AlphaTime must be set before Awake; later
		// changes do not reach the tweens.
		mSpriteTweenScale.duration	= AlphaTime;

		mTextTweenPosition			= mTk2dText.GetComponent<TweenPosition>();
		mTextTweenPosition.duration	= AlphaTime;

		baseTextColor				= mTk2dText.color;
	}

	public override void ShowEffect()
	{
		base.ShowEffect();

		// Stops coroutines still running on both objects from an earlier show before the new fades
		// begin.
		mLifeCircleSprite.StopAllCoroutines();
		mTk2dText.StopAllCoroutines();

		Color color					= Color.white;
		color.a						= StartAlphaValue;
		mLifeCircleSprite.color		= color;
		mTk2dText.color				= baseTextColor;

		TK2DHelper.SpriteSubAlpha(mLifeCircleSprite, AlphaTime);
		TK2DHelper.TextSubAlpha(mTk2dText, AlphaTime);

		NGUIHelper.ResetUITween(mSpriteTweenScale, true);
		NGUIHelper.ResetUITween(mTextTweenPosition, true);
	}

	public void SetString(int value)
	{
		// For example, 25 is shown as "25 HP".
		mTk2dText.text = value.ToString() + " HP";
	}
}
