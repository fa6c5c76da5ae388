/*
 * Plays the wave banner: the current infinity wave number as one to three digit sprites between
 * two text sprites. Init calls ChangeWave, which lays out the digits and fades everything in. The
 * second text sprite's tween calls FadeInComplete, which schedules HideWaveSprite after one
 * second. HideWaveSprite fades everything out, and its tween calls FadeOutComplete, which reports
 * AnimationEndSuccess. Every step reads the wave count again from InGamePlayManager, so it should
 * not change while the banner plays.
 */
using UnityEngine;

public class UIWavePanel : UIPanelBase
{
	/// <summary>
	/// The digit count to display: WaveCount_1 is one digit, WaveCount_10 is two and WaveCount_100
	/// is three.
	/// </summary>
	public enum WaveCountType
	{
		WaveCount_1,
		WaveCount_10,
		WaveCount_100
	}

	public UISprite waveText1Sprite;

	public UISprite waveText2Sprite;

	public UISprite waveCount01;

	public UISprite waveCount02;

	public UISprite waveCount03;

	public override void Init()
	{
		base.Init();
		ChangeWave();
	}

	public void ChangeWave()
	{
		ShowWaveSprite();
		SpriteFadeEvent(waveText1Sprite, 0f, 1f, 0.5f, string.Empty);
		// Only this tween names a finish callback, so the fade-in completion advances the sequence
		// once rather than once per sprite.
		SpriteFadeEvent(waveText2Sprite, 0f, 1f, 0.5f, "FadeInComplete");
		NGUIHelper.SetTweenAlpha(waveText1Sprite.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f);
		NGUIHelper.SetTweenAlpha(waveText2Sprite.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f);
		WaveCounterAction(WaveChangeCallBack);
	}

	private void WaveChangeCallBack(WaveCountType type)
	{
		switch (type)
		{
		case WaveCountType.WaveCount_1:
			SpriteFadeEvent(waveCount01, 0f, 1f, 0.5f, null);
			NGUIHelper.SetTweenAlpha(waveCount01.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f);
			break;
		case WaveCountType.WaveCount_10:
			SpriteFadeEvent(waveCount01, 0f, 1f, 0.5f, null);
			SpriteFadeEvent(waveCount02, 0f, 1f, 0.5f, null);
			NGUIHelper.SetTweenAlpha(waveCount01.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f);
			NGUIHelper.SetTweenAlpha(waveCount02.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f);
			break;
		case WaveCountType.WaveCount_100:
			SpriteFadeEvent(waveCount01, 0f, 1f, 0.5f, null);
			SpriteFadeEvent(waveCount02, 0f, 1f, 0.5f, null);
			SpriteFadeEvent(waveCount03, 0f, 1f, 0.5f, null);
			NGUIHelper.SetTweenAlpha(waveCount01.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f);
			NGUIHelper.SetTweenAlpha(waveCount02.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f);
			NGUIHelper.SetTweenAlpha(waveCount03.GetComponent<TweenAlpha>(), 0f, 1f, 0.5f);
			break;
		}
	}

	private void ShowWaveSprite()
	{
		WaveCounterAction(ShowWaveCallBack);
	}

	private void ShowWaveCallBack(WaveCountType type)
	{
		// Each digit sprite is named "wave_0" plus one digit character. For example, wave 47 uses
		// text[0] '4' and text[1] '7', giving "wave_04" and "wave_07".
		int waveCount = UnitySingleton<InGamePlayManager>.instance.GETCurrentInfinityWaveCount;
		string text = waveCount.ToString();
		switch (type)
		{
		case WaveCountType.WaveCount_1:
			waveCount01.gameObject.SetActive(true);
			waveCount01.transform.localPosition = Vector3.zero;
			waveCount01.spriteName = "wave_0" + waveCount;
			waveCount01.MakePixelPerfect();
			waveCount02.gameObject.SetActive(false);
			// The text sprites sit 60 units outside the outer edges of the digits. For a digit 40
			// wide at x 0, the left text's centre is at -20 - 60 - half its own width.
			waveText1Sprite.transform.localPosition = Vector3.right * (waveCount01.transform.localPosition.x - waveCount01.width * 0.5f - 60f - waveText1Sprite.width * 0.5f);
			waveText2Sprite.transform.localPosition = Vector3.right * (waveCount01.transform.localPosition.x + waveCount01.width * 0.5f + 60f + waveText2Sprite.width * 0.5f);
			break;
		case WaveCountType.WaveCount_10:
			waveCount01.gameObject.SetActive(true);
			// Two digits are centred 50 units either side of the origin, and three digits sit at
			// -100, 0 and 100.
			waveCount01.transform.localPosition = Vector3.left * 50f;
			waveCount01.spriteName = "wave_0" + text[0];
			waveCount01.MakePixelPerfect();
			waveCount02.gameObject.SetActive(true);
			waveCount02.transform.localPosition = Vector3.right * 50f;
			waveCount02.spriteName = "wave_0" + text[1];
			waveCount02.MakePixelPerfect();
			waveText1Sprite.transform.localPosition = Vector3.right * (waveCount01.transform.localPosition.x - waveCount01.width * 0.5f - 60f - waveText1Sprite.width * 0.5f);
			waveText2Sprite.transform.localPosition = Vector3.right * (waveCount02.transform.localPosition.x + waveCount02.width * 0.5f + 60f + waveText2Sprite.width * 0.5f);
			break;
		case WaveCountType.WaveCount_100:
			waveCount01.gameObject.SetActive(true);
			waveCount01.transform.localPosition = Vector3.left * 100f;
			waveCount01.spriteName = "wave_0" + text[0];
			waveCount01.MakePixelPerfect();
			waveCount02.gameObject.SetActive(true);
			waveCount02.transform.localPosition = Vector3.zero;
			waveCount02.spriteName = "wave_0" + text[1];
			waveCount02.MakePixelPerfect();
			waveCount03.gameObject.SetActive(true);
			waveCount03.transform.localPosition = Vector3.right * 100f;
			waveCount03.spriteName = "wave_0" + text[2];
			waveCount03.MakePixelPerfect();
			waveText1Sprite.transform.localPosition = Vector3.right * (waveCount01.transform.localPosition.x - waveCount01.width * 0.5f - 60f - waveText1Sprite.width * 0.5f);
			waveText2Sprite.transform.localPosition = Vector3.right * (waveCount03.transform.localPosition.x + waveCount03.width * 0.5f + 60f + waveText2Sprite.width * 0.5f);
			break;
		}
	}

	public void HideWaveSprite()
	{
		// A direct call cancels the hide still scheduled by FadeInComplete, so the fade-out does
		// not start a second time.
		CancelInvoke("HideWaveSprite");
		SpriteFadeEvent(waveText1Sprite, 1f, 0f, 0.5f, string.Empty);
		SpriteFadeEvent(waveText2Sprite, 1f, 0f, 0.5f, "FadeOutComplete");
		NGUIHelper.SetTweenAlpha(waveText1Sprite.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f);
		NGUIHelper.SetTweenAlpha(waveText2Sprite.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f);
		WaveCounterAction(HideWaveSpriteCallBack);
	}

	private void HideWaveSpriteCallBack(WaveCountType type)
	{
		switch (type)
		{
		case WaveCountType.WaveCount_1:
			SpriteFadeEvent(waveCount01, 1f, 0f, 0.5f, null);
			NGUIHelper.SetTweenAlpha(waveCount01.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f);
			break;
		case WaveCountType.WaveCount_10:
			SpriteFadeEvent(waveCount01, 1f, 0f, 0.5f, null);
			SpriteFadeEvent(waveCount02, 1f, 0f, 0.5f, null);
			NGUIHelper.SetTweenAlpha(waveCount01.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f);
			NGUIHelper.SetTweenAlpha(waveCount02.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f);
			break;
		case WaveCountType.WaveCount_100:
			SpriteFadeEvent(waveCount01, 1f, 0f, 0.5f, null);
			SpriteFadeEvent(waveCount02, 1f, 0f, 0.5f, null);
			SpriteFadeEvent(waveCount03, 1f, 0f, 0.5f, null);
			NGUIHelper.SetTweenAlpha(waveCount01.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f);
			NGUIHelper.SetTweenAlpha(waveCount02.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f);
			NGUIHelper.SetTweenAlpha(waveCount03.GetComponent<TweenAlpha>(), 1f, 0f, 0.5f);
			break;
		}
	}

	/// <summary>
	/// Picks the case from the live wave count: below 10 gives one digit, 10 to 99 gives two, and
	/// anything from 100 up gives three. At 1000 or more, only the first three digits are shown.
	/// </summary>
	private void WaveCounterAction(System.Action<WaveCountType> callBack = null)
	{
		int waveCount = UnitySingleton<InGamePlayManager>.instance.GETCurrentInfinityWaveCount;
		if (waveCount < 10)
		{
			if (callBack != null)
			{
				callBack(WaveCountType.WaveCount_1);
			}
		}
		else if (waveCount >= 10 && waveCount <= 99)
		{
			if (callBack != null)
			{
				callBack(WaveCountType.WaveCount_10);
			}
		}
		else if (callBack != null)
		{
			callBack(WaveCountType.WaveCount_100);
		}
		callBack = null;
	}

	/// <summary>
	/// The tweener reports to this panel's GameObject. A null or empty completeAction leaves the
	/// tweener's previous callWhenFinished in place, so waveText2 switches from "FadeInComplete" to
	/// "FadeOutComplete" only because both calls name one.
	/// </summary>
	private void SpriteFadeEvent(UISprite target, float from, float to, float duration, string completeAction)
	{
		TweenAlpha component = target.GetComponent<TweenAlpha>();
		component.from = from;
		component.to = to;
		component.duration = duration;
		// With ignoreTimeScale false, the fades follow the game's time scale and stop while it is
		// zero.
		component.ignoreTimeScale = false;
		component.eventReceiver = base.gameObject;
		if (!UtilManager.StringNullCheck(completeAction))
		{
			component.callWhenFinished = completeAction;
		}
		component.enabled = true;
	}

	private void FadeInComplete()
	{
		// This one-second pause is how long the full banner stays on screen before fading out.
		Invoke("HideWaveSprite", 1f);
	}

	private void FadeOutComplete()
	{
		// Called once the second text sprite has faded out, which ends the banner sequence.
		AnimationEndSuccess();
	}
}
