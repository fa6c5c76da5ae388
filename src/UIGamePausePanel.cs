using System;
using LANVAREX;
using UnityEngine;

/// <summary>
/// Pause overlay for in-game play: a pause button freezes Time.timeScale and shows replay and exit
/// buttons, replay runs a three-step countdown before play resumes, and exit tears the run down and
/// navigates back. Background/foreground events from the application are routed through the same
/// pause path.
/// </summary>
public class UIGamePausePanel : UIPanelBase
{
	public UIButton pauseButton;

	public UIButton rePlayButton;

	public UIButton exitButton;

	public UISprite pauseBackGround;

	public UISprite countLabel;

	private bool isReplayGame;

	/// <summary>
	/// Seconds per countdown step, measured against RealTime.deltaTime so it keeps advancing while
	/// Time.timeScale is 0.
	/// </summary>
	private float replaySetTime = 1f;

	private float deltaTime;

	/// <summary>
	/// Countdown start value; it picks the sprite suffix, so "StopCount3", then 2, then 1, with
	/// play resuming when it reaches 0. PauseComplete restores it to 3.
	/// </summary>
	private int gameStartCounter = 3;

	private PCBehavior pcCharacter;

	private Action<bool> inGameAction;

	private bool isPause;

	private int originalPanelDepth;

	/// <summary>
	/// Set when the app returns to the foreground while a result, boss dialog or ending panel is
	/// up; the next Update consumes it once to restore time scale.
	/// </summary>
	private bool isReusltPanelPauseOff;

	private bool isAdsState;

	public bool IsPaused
	{
		get
		{
			// True while the menu is visible, time is frozen, or the resume countdown is still
			// running.
			return rePlayButton.gameObject.activeSelf || exitButton.gameObject.activeSelf || Time.timeScale == 0f || isReplayGame;
		}
	}

	protected override void PopupClose(GameObject go)
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
	}

	public override void Init()
	{
		base.Init();
		pcCharacter = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
		UIEventListener.Get(pauseButton.gameObject).onClick = PauseButtonClick;
		UIEventListener.Get(rePlayButton.gameObject).onClick = ReplayButtonClick;
		UIEventListener.Get(exitButton.gameObject).onClick = ExitButtonClick;
		pauseBackGround.gameObject.SetActive(false);
		rePlayButton.gameObject.SetActive(false);
		exitButton.gameObject.SetActive(false);
		// The depth present before Init is kept for SetRevertDepth and OnApplicationPause; the
		// panel then drops to depth 2.
		originalPanelDepth = GetComponent<UIPanel>().depth;
		GetComponent<UIPanel>().depth = 2;
	}

	public void SetGameAction(Action<bool> action = null)
	{
		inGameAction = action;
	}

	public void SetPauseButtonEnable()
	{
		pauseButton.gameObject.SetActive(true);
	}

	public void SetPauseButtonDisable()
	{
		pauseButton.gameObject.SetActive(false);
	}

	public void SetDepth(int depth)
	{
		// Each call overwrites the saved depth, so SetRevertDepth restores only the depth seen by
		// the most recent SetDepth.
		originalPanelDepth = GetComponent<UIPanel>().depth;
		GetComponent<UIPanel>().depth = depth;
	}

	public void SetRevertDepth()
	{
		GetComponent<UIPanel>().depth = originalPanelDepth;
	}

	public void PauseExternCall()
	{
		// A null sender makes PauseButtonClick act on pauseButton's own collider.
		PauseButtonClick(null);
	}

	public void SetAdsCounter()
	{
		isAdsState = true;
		// Shows replay and hides exit, and leaves the pause button visible but unclickable.
		SetMenuButtonEnable(true, false);
		SetPauseButtonEnable(false);
	}

	private void PauseButtonClick(GameObject go)
	{
		// isPause is set only by OnApplicationPause. While it is true, the overlay-panel check is
		// skipped, so an app-level pause still opens the menu.
		if (!isPause && ((bool)UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.RESULT_PANEL) || (bool)UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.WARNING_PANEL) || (bool)UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.BOSSAPPEAR_PANEL) || (bool)UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.BOSSDIALOG_PANEL)))
		{
			return;
		}
		if (UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo == null || UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo.IsDie)
		{
			return;
		}
		// Before the tutorial is cleared, pausing is refused while the player is idle.
		if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0 && UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETCurrentState == LANVAREX.CharacterState.STATE_IDLE)
		{
			return;
		}
		// Once the boss is confirmed dead, the pressed button only loses its collider and time
		// keeps running.
		if ((UnityEngine.Object)UnitySingleton<InGamePlayManager>.instance.GETBoss != (UnityEngine.Object)null && UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.DieConfirm())
		{
			if (go == null)
			{
				pauseButton.gameObject.collider.enabled = false;
			}
			else
			{
				go.collider.enabled = false;
			}
		}
		else
		{
			Time.timeScale = 0f;
			if (pcCharacter.GETIsHorseEvent)
			{
				pcCharacter.ExternalCallHorseSpeedControll(false);
			}
			if (UnitySingleton<DataManager>.instance.Chapter == 0)
			{
				// Chapter 0 lifts the panel to depth 50000 so the menu draws over the other
				// panels.
				base.gameObject.GetComponent<UIPanel>().depth = 50000;
			}
			UnitySingleton<AudioManager>.instance.StopSound("HorseHoofSound");
			UnitySingleton<AudioManager>.instance.StopSound("HorseHowling");
			pauseBackGround.gameObject.SetActive(true);
			SetMenuButtonEnable(true);
			SetPauseButtonEnable(false);
			SetReplayButtonPos();
		}
	}

	private void ReplayButtonClick(GameObject go)
	{
		isAdsState = false;
		pauseBackGround.gameObject.SetActive(true);
		// Both menu buttons are hidden during the countdown. inGameAction receives false here and
		// true in PauseComplete.
		SetMenuButtonEnable(false, false);
		if (inGameAction != null)
		{
			inGameAction(false);
		}
		countLabel.gameObject.SetActive(true);
		countLabel.spriteName = string.Format("StopCount{0}", gameStartCounter);
		isReplayGame = true;
	}

	private void ExitButtonClick(GameObject go)
	{
		isAdsState = false;
		// Exit is refused during the tutorial or after the boss is confirmed dead; any other exit
		// clears the run's state.
		CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.InfinityContinueNeedJewel, 1);
		if (pcCharacter.GETIsHorseEvent)
		{
			pcCharacter.ExternalCallHorseSpeedControll(false);
		}
		if (UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Infinity || UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Experience)
		{
			UnitySingleton<DataManager>.instance.GETGameMode = LANVAREX.GameMode.Normal;
		}
		if (!UnitySingleton<InGamePlayManager>.instance.GETIsTutorial && !((UnityEngine.Object)UnitySingleton<InGamePlayManager>.instance.GETBoss != (UnityEngine.Object)null && UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.DieConfirm()))
		{
			UnitySingleton<AudioManager>.instance.AllStopSound();
			UnitySingleton<InGamePlayManager>.instance.GETIsAllGameSoundStop = false;
			if (Singleton<QuestManager>.instance.GETGlobalQuestBase != null && !Singleton<QuestManager>.instance.GETGlobalQuestBase.GETCurrentQuestComplete)
			{
				CustomPlayerPrefs.SetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent, 0);
			}
			pauseBackGround.gameObject.SetActive(false);
			SetMenuButtonEnable(false, false);
			SetPauseButtonEnable(true);
			// Player info is cleared before the back action and release; a later pause attempt
			// finds it null and returns.
			UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo = null;
			UnitySingleton<CustomTimeManager>.instance.SetGameSpeed(LANVAREX.GameSpeed.X1);
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_BACK);
			UnitySingleton<InGamePlayManager>.instance.ScoreMoneyReset();
			UnitySingleton<InGamePlayManager>.instance.ReleaseObjectFromMemory();
		}
	}

	/// <summary>
	/// exitButtonEnable defaults to true, so a single-argument call always shows the exit button
	/// whatever isEnable is.
	/// </summary>
	private void SetMenuButtonEnable(bool isEnable, bool exitButtonEnable = true)
	{
		rePlayButton.gameObject.SetActive(isEnable);
		exitButton.gameObject.SetActive(exitButtonEnable);
	}

	public void SetReplayButtonPos(bool isAds = false)
	{
		if (isAds)
		{
			// Ads mode places replay lower, at y = 35 instead of 116.
			rePlayButton.transform.localPosition = Vector3.up * 35f;
		}
		else
		{
			rePlayButton.transform.localPosition = Vector3.up * 116f;
		}
	}

	public void SetPauseButtonActivate(bool isEnable)
	{
		SetPauseButtonActive(isEnable);
	}

	private void SetPauseButtonActive(bool isActivate)
	{
		pauseButton.collider.enabled = isActivate;
		pauseButton.gameObject.SetActive(isActivate);
	}

	/// <summary>
	/// Unlike SetPauseButtonActive, the button stays visible here; only its click collider and tint
	/// change.
	/// </summary>
	private void SetPauseButtonEnable(bool isEnable)
	{
		pauseButton.collider.enabled = isEnable;
		pauseButton.UpdateColor(isEnable);
	}

	private void Update()
	{
		if (isReplayGame)
		{
			// Trace: after 1 s the counter goes 3→2 and shows StopCount2, after 2 s it goes to 1,
			// and after 3 s it hits 0 and PauseComplete resumes play.
			deltaTime += RealTime.deltaTime;
			if (deltaTime >= replaySetTime)
			{
				int remainCount = --gameStartCounter;
				if (remainCount == 0)
				{
					PauseComplete();
					return;
				}
				countLabel.spriteName = string.Format("StopCount{0}", remainCount);
				// Subtracting instead of zeroing carries any overshoot into the next step. Setting
				// timeScale again keeps the game frozen while the countdown runs.
				deltaTime -= replaySetTime;
				Time.timeScale = 0f;
			}
		}
		else if (isReusltPanelPauseOff)
		{
			isReusltPanelPauseOff = false;
			GameExitController gameExitController = NGUITools.FindInParents<GameExitController>(base.gameObject);
			if ((bool)gameExitController)
			{
				gameExitController.Reset();
			}
			Time.timeScale = 1f;
		}
	}

	private void PauseComplete()
	{
		pauseBackGround.gameObject.SetActive(false);
		GameExitController gameExitController = NGUITools.FindInParents<GameExitController>(base.gameObject);
		if ((bool)gameExitController)
		{
			gameExitController.Reset();
		}
		if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsHorseEvent)
		{
			UnitySingleton<AudioManager>.instance.PlaySound("HorseHoofSound", true, 0f);
		}
		deltaTime = 0f;
		gameStartCounter = 3;
		SetPauseButtonEnable(true);
		countLabel.gameObject.SetActive(false);
		if (inGameAction != null)
		{
			inGameAction(true);
		}
		isReplayGame = false;
		// During a horse event, speed control takes over resuming the game; otherwise time scale
		// is restored directly.
		if ((UnityEngine.Object)pcCharacter != (UnityEngine.Object)null && pcCharacter.GETIsHorseEvent)
		{
			pcCharacter.ExternalCallHorseSpeedControll(true);
		}
		else
		{
			Time.timeScale = 1f;
		}
	}

	private void OnApplicationPause(bool isPaused)
	{
		// Which ending panel is checked depends on the chapter: MaxChapterHalf - 1 uses the 0510
		// panel and MaxChapter uses the 1010 panel.
		bool isResultPanelActive = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.RESULT_PANEL) != null;
		bool isBossDialogActive = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.BOSSDIALOG_PANEL) != null;
		bool isEndingPanelActive = false;
		if (UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapterHalf - 1)
		{
			isEndingPanelActive = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.GAME_ENDING_0510_PANEL) != null;
		}
		else if (UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapter)
		{
			isEndingPanelActive = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.GAME_ENDING_1010_PANEL) != null;
		}
		if (isPaused)
		{
			// isPause is cleared only in the resume branch below when one of these panels is
			// active.
			isPause = true;
			// With a result, boss dialog or ending panel up, time is just frozen at depth 2 and no
			// pause menu is opened.
			if (isResultPanelActive || isBossDialogActive || isEndingPanelActive)
			{
				Time.timeScale = 0f;
				GetComponent<UIPanel>().depth = 2;
				if (isResultPanelActive)
				{
					pauseButton.gameObject.SetActive(false);
				}
				return;
			}
			if (isReplayGame)
			{
				// A running countdown is finished first, which sets timeScale to 1.
				// PauseButtonClick below can freeze it again.
				PauseComplete();
			}
			else if ((bool)UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.WARNING_PANEL) || (bool)UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.BOSSAPPEAR_PANEL))
			{
				GetComponent<UIPanel>().depth = 2;
				pauseButton.gameObject.SetActive(false);
			}
			else
			{
				GetComponent<UIPanel>().depth = originalPanelDepth;
				pauseButton.gameObject.SetActive(true);
			}
			bool isPopupActive = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.POPUP_PANEL) != null;
			bool isCashShopActive = UnitySingleton<UIManager>.instance.GetActivePanel(UI_PANEL.CASH_SHOP_PANEL) != null;
			// A popup or the cash shop suppresses the pause menu entirely.
			if (!isPopupActive && !isCashShopActive)
			{
				PauseButtonClick(null);
				switch (UnitySingleton<DataManager>.instance.GETGameMode)
				{
				case LANVAREX.GameMode.Infinity:
					SetReplayButtonPos();
					break;
				case LANVAREX.GameMode.Normal:
				default:
					// A game that was in the ads state returns to the ads layout: replay only, at
					// the lower position.
					if (isAdsState)
					{
						SetAdsCounter();
						SetReplayButtonPos(true);
					}
					else
					{
						SetReplayButtonPos();
					}
					break;
				}
			}
		}
		else if (isResultPanelActive || isBossDialogActive || isEndingPanelActive)
		{
			// Only resumes with a blocking panel up are handled here. Any other resume leaves the
			// pause menu open for the player.
			isReusltPanelPauseOff = true;
			Time.timeScale = 1f;
			isPause = false;
		}
	}

	public override void OnDestroy()
	{
		// Drops the callback so a destroyed panel no longer calls back into game code.
		inGameAction = null;
		base.OnDestroy();
	}
}
