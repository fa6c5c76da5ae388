/*
 * A popup showing SP gained. Each ShowEffect resets the sprite to StartAlphaValue and the text to
 * its original colour. It then fades both out over AlphaTime and restarts their scale and position
 * tweens from the beginning. SetString fills in the amount, capped as "MAX SP" above MAXValue.
 */
using UnityEngine;

public class SPItemEffect : ItemEffectBase
{
    public tk2dSprite mSPSprite;
    TweenScale mSpriteTweenScale;
    public tk2dTextMesh mTk2dText;
    TweenPosition mTextTweenPosition;

    public float StartAlphaValue = 0.7f;
    public int MAXValue = 99999;

    Color baseTextColor;

    protected override void AwakeInit()
    {
        base.AwakeInit();

        mSpriteTweenScale = mSPSprite.GetComponent<TweenScale>();
        mSpriteTweenScale.duration = AlphaTime;

        mTextTweenPosition = mTk2dText.GetComponent<TweenPosition>();
        mSpriteTweenScale.duration = AlphaTime;

        // The text colour is captured once at awake, so each show restores it after the previous
        // fade.
        baseTextColor = mTk2dText.color;

    }
    public override void ShowEffect()
    {
        base.ShowEffect();

        // Coroutines still running on the sprite or text from an earlier show are stopped before
        // the new fades start.
        mSPSprite.StopAllCoroutines();
        mTk2dText.StopAllCoroutines();

        Color alpha = Color.white;

        alpha.a = StartAlphaValue;

        mSPSprite.color = alpha;
        mTk2dText.color = baseTextColor;

        TK2DHelper.SpriteSubAlpha(mSPSprite, AlphaTime);
        TK2DHelper.TextSubAlpha(mTk2dText, AlphaTime);

        NGUIHelper.ResetUITween(mSpriteTweenScale, true, false, 0f);
        NGUIHelper.ResetUITween(mTextTweenPosition, true, false, 0f);
    }


    public void SetString(int value)
    {
        // Only values strictly above MAXValue show "MAX SP"; for example, 99999 shows "99999 SP"
        // and 100000 shows "MAX SP".
        if (MAXValue < value)
        {
            mTk2dText.text = "MAX SP";
        }
        else
        {
            mTk2dText.text = value.ToString() + " SP";
        }
    }

}
