/*
 * Runs a stop-the-clock mini game driven by one button. A click fades a cover in, the cover slides
 * along an iTween path, and then a timer runs until the same button stops it near 20 seconds. The
 * button's handler is swapped at each stage: GameStart, then GameStop, then GameReset, which puts
 * GameStart back. Tween finish callbacks are wired by method name through eventReceiver and
 * callWhenFinished. GameStop scores the stop time and adds to manduLife, which OnDestroy caps at 9
 * and hands to NetworkTableHelper.
 */
using UnityEngine;
using System.Collections;

public class UIMiniGamePanel : UIPanelBase
{
	#region Enum

	/// <summary>
	/// Outcome of one round; None is only the starting value inside GameResult, and every branch
	/// there replaces it before returning.
	/// </summary>
	enum MiniGameResult
	{
		Perfect,
		Normal,
		Fail,
		None,
	}

	#endregion


	#region Public Var

	public UISprite miniGameProp;

	// 타임패럴독스 UI
	public UISprite miniGameBeginCover;
	TweenAlpha miniGameBeginCoverAlpha;
	/// <summary>
	/// Cover mover added in Awake_Init; ActionCorver on it slides the begin cover and calls
	/// CoverBeginMoveComplete when the move ends.
	/// </summary>
	MiniGameCorverBehavior miniGameBeginCoverBehavior;
	public UISprite miniGameEndCover;
	TweenAlpha miniGameEndCoverAlpha;
	MiniGameCorverBehavior miniGameEndCoverBehavior;
	public UILabel miniGameTime;

	public UICustomSpriteAnimation manduSuccess_perfect;
	public UICustomSpriteAnimation manduSuccess_good;
	public UISprite manduFail;

	public UISprite manduBegin;

	// Button
	public GameObject startButton;
	public UILabel startButtonLabel;

	// 파티클들
	public GameObject beginParticle;
	public GameObject endParticle;

	// 미니게임 버튼 만두
	public UISprite miniMandu;
	public UILabel miniManduLifeLabel;
	/// <summary>
	/// Lives earned across rounds while this panel exists: Perfect adds 2, Normal adds 1 and Fail
	/// adds nothing. The count is shown as "X n" and is capped at 9 only when saved in OnDestroy.
	/// </summary>
	int manduLife = 0;

	TweenColor miniManduTweenColor;

	/// <summary>
	/// Sprite names for a failed round; one is picked at random, and "mandu_lcl" also gets its own
	/// vertical offset in GameStop.
	/// </summary>
	string[] failManduSpriteNames = new string[3] { "mandu_black", "mandu_blue", "mandu_lcl" };

	#endregion


	#region Private Var

	/// <summary>
	/// Whole seconds since the timer began, truncated from the float elapsed time; selects which
	/// text Update and GameStop show.
	/// </summary>
	int currentTime = 0;
	float playedTime;
	/// <summary>
	/// Exact elapsed seconds, the value GameResult judges.
	/// </summary>
	float displayTime = 0;

	/// <summary>
	/// True only while the timer runs, from CoverBeginMoveComplete until GameStop; Update does
	/// nothing otherwise.
	/// </summary>
	bool isGameStart;
	/// <summary>
	/// True from the start click until GameStartButtonActive, covering the intro, the timed run and
	/// the 2.5 second result pause.
	/// </summary>
	public bool GETPlaying { get; private set; }

	/// <summary>
	/// Lets ShakeCover jiggle the begin cover only while the timer runs.
	/// </summary>
	bool isMiniBeginCoverShake;

	#endregion


	#region Public Method

	protected override void PopupClose(GameObject go)
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();

		// The button starts bound to GameStart; later stages swap in GameStop, then GameReset,
		// then GameStart again.
		UIEventListener.Get(startButton).onClick = GameStart;

		// Adds the cover mover and caches the cover's TweenAlpha only when no
		// MiniGameCorverBehavior is on the cover yet.
		if (miniGameBeginCover.GetComponent<MiniGameCorverBehavior>() == null)
		{
			miniGameBeginCoverBehavior = miniGameBeginCover.gameObject.AddComponent<MiniGameCorverBehavior>();
			miniGameBeginCoverAlpha = miniGameBeginCover.GetComponent<TweenAlpha>();
		}

		if (miniGameEndCover.GetComponent<MiniGameCorverBehavior>() == null)
		{
			miniGameEndCoverBehavior = miniGameEndCover.gameObject.AddComponent<MiniGameCorverBehavior>();
			miniGameEndCoverAlpha = miniGameEndCover.GetComponent<TweenAlpha>();
		}

		if (miniManduTweenColor == null)
		{
			miniManduTweenColor = miniMandu.GetComponent<TweenColor>();
		}

		UnitySingleton<DataManager>.instance.SetTitleText(startButtonLabel, 13001453);
	}

	public override void Init()
	{
		base.Init();
	}

	#endregion


	#region Private Method

	/// <summary>
	/// Locks the button, then places the begin cover at its start pose, tilted -25 degrees and
	/// fully transparent. It fades the cover to opaque over one second; the tween's finish message
	/// calls MiniGameBeginAlphaComplete.
	/// </summary>
	void GameStart(GameObject go)
	{
		GETPlaying = true;
		startButton.GetComponent<BoxCollider>().enabled = false;
		UnitySingleton<DataManager>.instance.SetTitleText(startButtonLabel, 13001454);
		miniGameBeginCover.transform.localPosition = Vector3.right * 191.0782f + Vector3.up * 244.3359f;
		miniGameBeginCover.transform.eulerAngles = Vector3.forward * -25f;
		miniGameBeginCover.color = CustomColor.ZeroAlpha;
		miniGameBeginCover.gameObject.SetActive(true);

		// The finish target is set before SetTweenAlpha restarts the tween, so the finish message
		// reaches this panel.
		if (miniGameBeginCoverAlpha)
		{
			miniGameBeginCoverAlpha.ignoreTimeScale = false;
			miniGameBeginCoverAlpha.eventReceiver = gameObject;
			miniGameBeginCoverAlpha.callWhenFinished = "MiniGameBeginAlphaComplete";
		}

		NGUIHelper.SetTweenAlpha(miniGameBeginCoverAlpha, 0f, 1f, 1f);
	}

	/// <summary>
	/// Disables the finished fade, then slides the cover along the path while turning it to 0
	/// degrees; CoverBeginMoveComplete runs when the move ends.
	/// </summary>
	void MiniGameBeginAlphaComplete()
	{
		miniGameBeginCoverAlpha.enabled = false;
		miniGameBeginCoverBehavior.ActionCorver(true, CoverBeginMoveComplete);
	}

	/// <summary>
	/// Stops the timer, shows the exact stop time, scores it and updates the lives label, then
	/// plays the end effects. It runs from the button, or from Update once 100 seconds pass.
	/// </summary>
	void GameStop(GameObject go)
	{
		isMiniBeginCoverShake = false;
		// Pads the time to two integer digits: 7.456 seconds shows as "07.46" and 12.3 as "12.30",
		// while 100 seconds or more shows as "99.99".
		if (currentTime > 9)
		{
			if (currentTime >= 100)
				miniGameTime.text = "99.99";
			else
				miniGameTime.text = string.Format("{0:F2}", displayTime);
		}
		else
		{
			miniGameTime.text = string.Format("0{0:F2}", displayTime);
		}

		isGameStart = false;
		manduBegin.gameObject.SetActive(false);

		// The color tween's finish handler is set for every result, but only Perfect and Normal
		// start the white-to-yellow pulse.
		if (miniManduTweenColor)
		{
			miniManduTweenColor.ignoreTimeScale = false;
			miniManduTweenColor.eventReceiver = gameObject;
			miniManduTweenColor.callWhenFinished = "MiniManduTweenColorComplete";
		}

		float resultTime = float.Parse(miniGameTime.text);
		Debug.Log("resultTime is = " + resultTime);

		// 미니게임 시작후 결과
		MiniGameResult getResult = GameResult(resultTime);
		// Perfect and Normal pulse the mini mandu and show their success animation; Fail shows a
		// random fail sprite instead.
		switch (getResult)
		{
			case MiniGameResult.Perfect:
				{
					NGUIHelper.SetTweenColor(miniManduTweenColor, Color.white, Color.yellow, 1f);
					manduLife = manduLife + 2;
					manduFail.gameObject.SetActive(false);
					manduSuccess_good.gameObject.SetActive(false);
					manduSuccess_perfect.gameObject.SetActive(true);
				}
				break;

			case MiniGameResult.Normal:
				{
					NGUIHelper.SetTweenColor(miniManduTweenColor, Color.white, Color.yellow, 1f);
					manduLife++;
					manduFail.gameObject.SetActive(false);
					manduSuccess_perfect.gameObject.SetActive(false);
					manduSuccess_good.gameObject.SetActive(true);
				}
				break;

			case MiniGameResult.Fail:
				{
					manduSuccess_perfect.gameObject.SetActive(false);
					manduSuccess_good.gameObject.SetActive(false);
					manduFail.gameObject.SetActive(true);

					// Picks a fail sprite index through MathHelper.GetProbability with bounds 0
					// and 2 for the three names.
					string resultSpriteName = failManduSpriteNames[MathHelper.GetProbability(0, failManduSpriteNames.Length - 1)];

					// The "mandu_lcl" sprite sits 4.28 below the origin and the others 20 above,
					// before MakePixelPerfect sizes the sprite to its source.
					if (resultSpriteName.Contains("mandu_lcl"))
						manduFail.transform.localPosition = Vector3.down * 4.28f;
					else
						manduFail.transform.localPosition = Vector3.up * 20f;

					manduFail.spriteName = resultSpriteName;
					manduFail.MakePixelPerfect();
				}
				break;
		}

		miniManduLifeLabel.text = string.Format("X {0}", manduLife);

		startButton.GetComponent<BoxCollider>().enabled = false;

		miniGameBeginCover.gameObject.SetActive(false);

		// The end cover appears opaque at (0, 10), where the begin cover stopped. It then fades
		// out over 1.5 seconds while ActionCorver moves it along the path and turns it to -25
		// degrees.
		miniGameEndCover.color = Color.white;
		miniGameEndCover.transform.localPosition = Vector3.up * 10f;
		miniGameEndCover.transform.eulerAngles = Vector3.forward * 0f;
		miniGameEndCover.gameObject.SetActive(true);

		if (miniGameEndCoverAlpha)
		{
			miniGameEndCoverAlpha.ignoreTimeScale = false;
			miniGameEndCoverAlpha.eventReceiver = gameObject;
			miniGameEndCoverAlpha.callWhenFinished = "MiniGameEndAlphaComplete";
		}
		NGUIHelper.SetTweenAlpha(miniGameEndCoverAlpha, 1f, 0f, 1.5f);

		// No callback is passed, so any callback already stored on the end cover's behavior stays
		// in place.
		miniGameEndCoverBehavior.ActionCorver(false);

		beginParticle.SetActive(false);
		endParticle.SetActive(true);
		endParticle.GetComponent<ParticleSystem>().Play();

		// Cancelling first keeps only one pending GameStartButtonActive, due 2.5 seconds after
		// this stop.
		if (IsInvoking("GameStartButtonActive"))
		{
			CancelInvoke("GameStartButtonActive");
		}

		Invoke("GameStartButtonActive", 2.5f);
	}

	/// <summary>
	/// Second half of the pulse: fades yellow back to white, then MiniManduTweenComplete disables
	/// the tween.
	/// </summary>
	void MiniManduTweenColorComplete()
	{
		if (miniManduTweenColor)
		{
			miniManduTweenColor.ignoreTimeScale = false;
			miniManduTweenColor.eventReceiver = gameObject;
			miniManduTweenColor.callWhenFinished = "MiniManduTweenComplete";
		}
		NGUIHelper.SetTweenColor(miniManduTweenColor, Color.yellow, Color.white, 1f);
	}

	void MiniManduTweenComplete()
	{
		miniManduTweenColor.enabled = false;
	}

	/// <summary>
	/// Disables and hides the end cover once its fade-out finishes.
	/// </summary>
	void MiniGameEndAlphaComplete()
	{
		miniGameEndCoverAlpha.enabled = false;
		miniGameEndCover.gameObject.SetActive(false);
	}

	/// <summary>
	/// Ends the play state, relabels the button and binds it to GameReset, so the next click clears
	/// the previous result.
	/// </summary>
	void GameStartButtonActive()
	{
		GETPlaying = false;
		UnitySingleton<DataManager>.instance.SetTitleText(startButtonLabel, 13001455);
		Singleton<NGUIHelper>.instance.UIEventListenerChange(startButton, GameReset);
		startButton.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Restores the idle display, "00.00" in the reset color with the idle mandu shown, and rebinds
	/// the button to GameStart for another round.
	/// </summary>
	void GameReset(GameObject go)
	{
		miniGameTime.text = "00.00";
		miniGameTime.color = CustomColor.NguiMiniGameReset;

		manduSuccess_perfect.gameObject.SetActive(false);
		manduSuccess_good.gameObject.SetActive(false);
		manduFail.gameObject.SetActive(false);
		manduBegin.gameObject.SetActive(true);
		UnitySingleton<DataManager>.instance.SetTitleText(startButtonLabel, 13001453);
		UIEventListener.Get(startButton).onClick = GameStart;
	}

	/// <summary>
	/// Begins the timed run once the begin cover arrives: the button now stops the clock, and
	/// playedTime marks the zero point that Update measures from.
	/// </summary>
	void CoverBeginMoveComplete()
	{
		isMiniBeginCoverShake = true;
		StartCoroutine("ShakeCover");

		UnitySingleton<DataManager>.instance.SetTitleText(startButtonLabel, 13001454);
		Singleton<NGUIHelper>.instance.UIEventListenerChange(startButton, GameStop);

		beginParticle.SetActive(true);
		beginParticle.GetComponent<ParticleSystem>().Play();
		miniGameBeginCover.transform.localPosition = Vector3.up * 10f;
		isGameStart = true;
		playedTime = Time.time;

		startButton.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Judges displayTime and colors the label green on success. 19.90 up to 20.11 seconds is
	/// Perfect; 19.00 up to 19.90 and 20.11 through 21.00 are Normal; anything else is Fail. For
	/// example, 20.05 fails the first test and lands on Perfect, while 18.5 falls through to Fail.
	/// </summary>
	MiniGameResult GameResult(float resultTime)
	{
		MiniGameResult result = MiniGameResult.None;

		if (displayTime >= 19f && displayTime < 19.90f)
		{
			result = MiniGameResult.Normal;
			miniGameTime.color = Color.green;
		}
		else if (displayTime >= 19f && displayTime < 20.11f)
		{
			result = MiniGameResult.Perfect;
			miniGameTime.color = Color.green;
		}
		else if (displayTime >= 20.11f && displayTime <= 21f)
		{
			result = MiniGameResult.Normal;
			miniGameTime.color = Color.green;
		}
		else
		{
			result = MiniGameResult.Fail;
			miniGameTime.color = CustomColor.NguiMiniGameFail;
		}

		return result;
	}

	/// <summary>
	/// Shows the running time only for the first five seconds, e.g. 3.456 as "03.46", then hides it
	/// as "??.??" so the player must count. At 100 whole seconds it stops the game itself.
	/// </summary>
	void Update()
	{
		if (isGameStart)
		{
			// The local float holds exact elapsed seconds; the field of the same name keeps only
			// the whole part.
			float currentTime = Time.time - playedTime;
			this.currentTime = (int)currentTime;
			displayTime = currentTime;
			if (this.currentTime >= 5)
			{
				if (this.currentTime >= 100)
				{
					//TimeOut
					GameStop(null);
				}
				else
				{
					miniGameTime.text = "??.??";
				}
			}
			else
			{
				miniGameTime.text = string.Format("0{0:F2}", currentTime);
			}
		}
	}

	/// <summary>
	/// Loops every 0.1 seconds until stopped. While the shake flag is on and the cover is active,
	/// it sets random x and z angles from MathHelper.GetProbability with bounds 0–11 and 0–12.
	/// </summary>
	IEnumerator ShakeCover()
	{
		while (true)
		{
			if(isMiniBeginCoverShake)
			{
				if (miniGameBeginCover != null && miniGameBeginCover.gameObject != null && miniGameBeginCover.gameObject.activeSelf)
				{
					miniGameBeginCover.transform.eulerAngles = Vector3.right * MathHelper.GetProbability(0f, 11f) + Vector3.forward * MathHelper.GetProbability(0f, 12f);
				}
			}

			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Caps lives at 9 before handing them to NetworkTableHelper, so 12 becomes 9. It then stops
	/// the shake loop, drops references, and requests a garbage collection and an unload of unused
	/// assets before the base teardown.
	/// </summary>
	public override void OnDestroy()
	{
		StopCoroutine("ShakeCover");
		StopAllCoroutines();

		if (manduLife > 9)
			manduLife = 9;

		if (UnitySingleton<NetworkTableHelper>.instance != null)
			UnitySingleton<NetworkTableHelper>.instance.SetMiniGameMandu(manduLife);

		miniGameProp = null;
		// 타임패럴독스 UI
		miniGameBeginCover = null;
		miniGameBeginCoverAlpha = null;
		miniGameBeginCoverBehavior = null;
		miniGameEndCover = null;
		miniGameEndCoverAlpha = null;
		miniGameEndCoverBehavior = null;
		miniGameTime = null;

		manduSuccess_perfect = null;
		manduSuccess_good = null;
		manduFail = null;

		manduBegin = null;

		// Button
		startButton = null;
		startButtonLabel = null;

		// 파티클들
		beginParticle = null;
		endParticle = null;

		// 미니게임 버튼 만두
		miniMandu = null;
		miniManduLifeLabel = null;

		miniManduTweenColor = null;

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		base.OnDestroy();
	}
	#endregion
}

/// <summary>
/// Moves the GameObject it sits on along the iTween path "Path1" over one second and runs a
/// one-shot callback when the move ends.
/// </summary>
public class MiniGameCorverBehavior : MonoBehaviour
{
	System.Action complete;

	/// <summary>
	/// Starts a linear move and a linear rotation to 0 degrees for a begin cover or -25 degrees for
	/// an end cover; iTween sends "CoverMoveComplete" here when the move finishes.
	/// </summary>
	public void ActionCorver(bool isBegin, System.Action callBack = null)
	{
		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("Path1"), "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "CoverMoveComplete"));
		iTween.RotateTo(gameObject, iTween.Hash("time", 1f, "rotation", isBegin ? Vector3.forward * 0f : Vector3.forward * -25f, "easetype", iTween.EaseType.linear));

		if (callBack != null)
			complete = callBack;
	}

	/// <summary>
	/// Runs the stored callback once and clears it, so a later move without a callback triggers
	/// nothing.
	/// </summary>
	void CoverMoveComplete()
	{
		if (complete != null)
		{
			complete();
			complete = null;
		}
	}
}
