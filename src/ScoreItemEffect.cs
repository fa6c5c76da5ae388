/*
 * A score popup that uses the tk2dTextMesh and TweenPosition on its own object. Each ShowEffect
 * resets the text to opaque white and fades it over AlphaTime. It then tweens the text from its
 * current local position to one unit higher.
 */
using UnityEngine;

public class ScoreItemEffect : ItemEffectBase
{
    tk2dTextMesh mTk2dText;
    TweenPosition mTextTweenPosition;

    public float StartAlphaValue = 0.7f;

    protected override void AwakeInit()
    {
        base.AwakeInit();

        mTk2dText = GetComponent<tk2dTextMesh>();

        mTextTweenPosition = GetComponent<TweenPosition>();
    }
    public override void ShowEffect()
    {
        base.ShowEffect();

        // Coroutines left on the text from an earlier show are stopped before the new fade starts.
        mTk2dText.StopAllCoroutines();

        Color alpha = Color.white;

        alpha.a = StartAlphaValue;

        mTk2dText.color = Color.white;

        TK2DHelper.TextSubAlpha(mTk2dText, AlphaTime);

        // The tween starts from wherever the popup was placed, so its start point is read on every
        // show.
        Vector3 tempPos = transform.localPosition;

        NGUIHelper.SetTweenPosition(mTextTweenPosition, tempPos, tempPos + Vector3.up, 0f);
    }


    public void SetString(int value)
    {
        mTk2dText.text = value.ToString();
    }

    void Update()
    {

    }
}
