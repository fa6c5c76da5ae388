/*
 * Runs the stage selection screen. Init builds a tutorial bar and one bar per chapter under a
 * horizontal scroll view, and adds one dungeon handler per GameMode to a table. It then wires the
 * buttons and picks the first selection from DataManager's result button state. The arrows set a
 * target position that Update lerps toward; on arrival, FirstSelect clicks stage 1 of the new
 * chapter. The guerrilla and boss buttons are enabled from server time and counted down by
 * one-second timers. Starting a mode shows its dungeon panel, and SupportPanelOpen and
 * SupportPanelClose swap the start button and goods back handlers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using NetworkPacketProtocol;

using LANVAREX;

public class UIStageSelectPanel : UIPanelBase {
	/// <summary>
	/// Text id for a one-off popup; when it is nonzero as Init runs, the text is shown in a mini
	/// popup and the id is reset to 0, so it must be set before the panel initialises.
	/// </summary>
	public static int PopUpStringID;

	private UIStageSelectDisplayPanel		stageSelectDisplayPanel;

	/// <summary>
	/// Filled in Init with one component per GameMode; the Start methods and SupportPanelClose
	/// index it by DataManager.GETGameMode, so a mode with no entry would throw
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<GameMode, IStageSelectAction> dungeonTable = new Dictionary<GameMode, IStageSelectAction>();

	public GameObject						stageSelectStartButton;
	public GameObject						stageSelectInfinityButton;
	public UILabel							stageSelectInfinityLabel;
	public GameObject						stageSelectBossButton;
	public UILabel							stageSelectBossLabel;
	public GameObject						stageSelectGuerrillaButton;
	public UILabel							stageSelectGuerrillaLabel;

	public GameObject 						leftButton;
	public GameObject						rightButton;

	public Transform						m_ScrollView;
	
	public float							scrollSpeed		 = 6.0f;

	/// <summary>
	/// Seconds elapsed since the current scroll began; multiplied by scrollSpeed to form the lerp
	/// factor in MoveScroll, and reset to 0 on arrival.
	/// </summary>
	private float							correctionAddTime;

	/// <summary>
	/// True while Update should keep moving the scroll view toward scrollTargetPos; MoveScroll
	/// clears it through its ref parameter.
	/// </summary>
	private bool							isButtonMove;

	private Vector3							scrollTargetPos  = Vector3.zero;
	private StageInfo						selectedStageInfo;
	/// <summary>
	/// Chapter the scroll view rests on; it is used to compute arrow targets and only catches up
	/// with currentSelectedChapter when MoveScroll arrives.
	/// </summary>
	private int								selectedChapter;
	/// <summary>
	/// Chapter the arrows point at; it changes as soon as an arrow is clicked, and MapInfo and
	/// StartNormalGame read it.
	/// </summary>
	private int								currentSelectedChapter;
	/// <summary>
	/// Stage saved by MoveScroll before it forces stage 1; FirstSelect writes it back when it finds
	/// no unselected button to click.
	/// </summary>
	private int								beforeStage;

	private UIButton						leftArrowBtn;
	private UIButton						rightArrowBtn;

    private UIGoodsPanel                    goodsPanel;

	/// <summary>
	/// Copied from the isLock flag of the stage button FirstSelect clicks; while set,
	/// StartNormalGame shows the locked popup instead of opening the dungeon panel.
	/// </summary>
	private bool							isChildLock;
	private UIPanelBase 					lockStageClickPanel;

	/// <summary>
	/// Debounce for StartNormalGame: once set, further calls return until Update clears it after
	/// clickMaxTime seconds.
	/// </summary>
	private bool							isGameStart;
	private float							clickCurrentTime;
	private float							clickMaxTime	 = 3.0f;
	
	/// <summary>
	/// Amount each timer tick subtracts from the remaining-time fields.
	/// </summary>
	private int								minusSecondValue = 1;

    /// <summary>
    /// Remaining guerrilla window time, filled by GuerrillaPlayChecker and counted down by
    /// GuerrillaTimer.
    /// </summary>
    private int                             guerrillaRemainHour;
    private int                             guerrillaRemainMinute;
    private int                             guerrillaRemainSecond;

	/// <summary>
	/// Remaining boss window time; unlike the guerrilla fields it keeps a day part.
	/// </summary>
	private int								bossRemainDay;
    private int                             bossRemainHour;
    private int                             bossRemainMinute;
    private int                             bossRemainSecond;

	public UIStageSelectDisplayPanel		GETStageSelectDisplayPanel { get { return stageSelectDisplayPanel; } }
	public StageInfo						GETStageInfo { get { return selectedStageInfo; } }


	/// <summary>
	/// Key of the GameStartCommand registered in Init and removed in OnDestroy.
	/// </summary>
	public static readonly string			GameStartString = "UIStageSelectPanel_GameStart";

	/// <summary>
	/// While the support panel is open, clicks on the start button go to DungeonIconClicked, which
	/// forwards them here.
	/// </summary>
	public Action<GameObject>				playGameCallBack = null;

	public override void Init() {
		base.Init();

		UnitySingleton<StageSelectBGController>.instance.StageSelectBackGroundsLoad(gameObject);

		// Sets the account's character id from the character in use, when there is one.
		CUserCharList charList = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();
		if(charList != null) {
			Singleton<PlayerAccountManager>.instance.GETCharacterID = charList.char_id;
		}

		// Cleared first so a repeated Init does not throw on Dictionary.Add's duplicate key.
		dungeonTable.Clear();
		dungeonTable.Add(GameMode.Normal, 		gameObject.AddComponent<NormalDungeon>());
		dungeonTable.Add(GameMode.Infinity, 	gameObject.AddComponent<InfinityDungeon>());
		dungeonTable.Add(GameMode.Guerrilla, 	gameObject.AddComponent<GuerillaDungeon>());
		dungeonTable.Add(GameMode.Boss, 		gameObject.AddComponent<BossDungeon>());

		UIPanel uiPanel = gameObject.GetComponent<UIPanel>();
		if(uiPanel) {
			uiPanel.Refresh();
		}

		Singleton<LobbyController>.instance.SetStagePanelCache(this);
		UnitySingleton<StageSelectController>.instance.SetUIStageSelectPanel(this);
		UnitySingleton<DataManager>.instance.StageStarInfoFlush();

		// The display panel must exist before anything calls MapInfo, which writes stage info into
		// it.
		stageSelectDisplayPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.STAGESELECT_DISPLAY_PANEL).GetComponent<UIStageSelectDisplayPanel>();

		FlowSpeed.flowSpeedMultiple = 1.0f;

		// The tutorial bar is chapter 0, and the loop then adds chapters 1 through MaxChapter,
		// giving MaxChapter + 1 bars in scroll order; each bar is handed MapInfo.
		GameObject obj = UnitySingleton<ResourceManager>.instance.LoadPrefap(NGUIResourcesPath.NGUIStageSelectItemPath + "StageBarTutorial", m_ScrollView.gameObject);
		UIStageBar stageBar = obj.GetComponent<UIStageBar>();
		if(stageBar) {
			stageBar.SetChapter(0, MapInfo);
		}

		for (int i = 0; i < Common.MaxChapter; i++) {
			obj = UnitySingleton<ResourceManager>.instance.LoadPrefap(NGUIResourcesPath.NGUIStageSelectItemPath + "StageBar", m_ScrollView.gameObject);
			stageBar = obj.GetComponent<UIStageBar>();
			if(stageBar) {
				stageBar.SetChapter(i + 1, MapInfo);
			}
		}

		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		UIPanelBase go = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NICK_NAME_PANEL, false);
		if(go != null) {
			UINickNamePanel op = go as UINickNamePanel;
			if(op) {
				op.SetNickNameInfo();
			}
		}

		// Start button begins bound to StartNormalGame; SupportPanelOpen rebinds it to
		// DungeonIconClicked and SupportPanelClose binds it back.
		UIEventListener.SetOnClickEvent(stageSelectStartButton, StartNormalGame);

		UIEventListener.SetOnClickEvent(stageSelectInfinityButton, StartInfinityGame);	
		UIEventListener.SetOnClickEvent(stageSelectGuerrillaButton, StartGuerrillaGame);
		UIEventListener.SetOnClickEvent(stageSelectBossButton, StartBossDungeonGame);

		stageSelectInfinityLabel.text = UnitySingleton<DataManager>.instance.GetText(13001458);
		stageSelectBossLabel.text = UnitySingleton<DataManager>.instance.GetText(13001530);
		stageSelectGuerrillaLabel.text = UnitySingleton<DataManager>.instance.GetText(13001531);

        stageSelectInfinityButton.SetActive(true);
        stageSelectGuerrillaButton.SetActive(true);
        stageSelectBossButton.SetActive(true);

		stageSelectInfinityLabel.gameObject.SetActive(true);
		stageSelectBossLabel.gameObject.SetActive(true);
		stageSelectGuerrillaLabel.gameObject.SetActive(true);

		UIEventListener.SetOnClickEvent(leftButton, LeftArrow);
		UIEventListener.SetOnClickEvent(rightButton, RightArrow);

		goodsPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.GOODS_PANEL, false) as UIGoodsPanel;

        goodsPanel.RevertLobbyStateFlush(13100054);

        // The goods panel's back action returns to the lobby through RevertLobby until a support
        // panel replaces it.
        goodsPanel.GoodsRightMove(true, false, null, RevertLobby);

        // GoodsFlushComplete, which enables or disables the guerrilla and boss buttons from server
        // time, is passed only once the tutorial-clear flag is 1; otherwise those checks do not
        // run from here.
        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 1) 
        {
            goodsPanel.UpdateExternalGoods(GoodsFlushComplete);
        } 
        else 
        {
            goodsPanel.UpdateExternalGoods();
        }

		UnitySingleton<DataManager>.instance.GETInfinitySelectProb = 0;
		
		// Registers the start command under GameStartString; OnDestroy removes it with the same
		// key.
		Singleton<CommandManager>.instance.Add(GameStartString, new GameStartCommand(this));

		UnitySingleton<AudioManager>.instance.PlayBGM("StageSelect");

		if(leftButton) {
			leftArrowBtn = leftButton.GetComponent<UIButton>();
		}
		if(rightButton) {
			rightArrowBtn = rightButton.GetComponent<UIButton>();
		}

		// Chooses the initial selection from how the result screen was left: Replay reselects the
		// cleared stage and reopens the same mode, NextPlay moves on a stage, StuffGetPlay goes to
		// the stage stored for stuff, and any other state selects FinalClearStage from prefs.
		switch(UnitySingleton<DataManager>.instance.resultButtonState) {
			case DataManager.SelectResultButtonState.Replay:
				StageReplay();	
				switch (UnitySingleton<DataManager>.instance.GETGameMode) {
				case GameMode.Normal:
					// StartNormalGame still passes through its isGameStart debounce here.
					StartNormalGame(null);
					break;
				case GameMode.Guerrilla:
					StartGuerrillaGame(null);
					break;
				case GameMode.Boss:
					StartBossDungeonGame(null);
					break;
				case GameMode.Infinity:
					StartInfinityGame(null);
					break;
				}
				break;
			case DataManager.SelectResultButtonState.NextPlay:
				// 첨부터 시작 바로 할 수 있게 
				if(UnitySingleton<DataManager>.instance.Chapter == 0 && UnitySingleton<DataManager>.instance.Stage < 5) {
					// For example, chapter 0 stage 3 becomes stage 4 and starts at once; from
					// stage 5 onward the else branch runs.
					UnitySingleton<DataManager>.instance.Stage += 1;
					StartNormalGame(null);
				} else {
					StageNextPlay();
					// SetChapterStage has already queued FirstSelect; it is cancelled because
					// NextPlayLockCheck calls FirstSelect itself and then decides between the
					// locked popup and starting the game.
					CancelInvoke("FirstSelect");
					Invoke("NextPlayLockCheck", 0.0f);
				}
				break;
			case DataManager.SelectResultButtonState.StuffGetPlay:
				StageGetStuffPlay();
				CancelInvoke("FirstSelect");
				Invoke("NextPlayLockCheck", 0.0f);
				break;
			default:
				StageBasePlay(CustomPlayerPrefs.GetIntData(DataKey.FinalClearStage));
				break;
		}

		// At chapter 0 only the right arrow shows, at MaxChapter only the left arrow shows, and
		// between them both show.
		if(currentSelectedChapter == 0) {
			leftButton.SetActive(false);
			rightButton.SetActive(true);
		} else if(currentSelectedChapter == Common.MaxChapter) {
			leftButton.SetActive(true);
			rightButton.SetActive(false);
		} else {
			leftButton.SetActive(true);
			rightButton.SetActive(true);
		}
				
		if(PopUpStringID != 0) {
			DataManager data = UnitySingleton<DataManager>.instance;
			UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false);
			string description = data.GetText(PopUpStringID);
			if(panel) {
				panel.SendMessage("SetText", description, SendMessageOptions.DontRequireReceiver);
			}
			PopUpStringID = 0;
		}

		// BossStagePlay is kept so BossDungeonPlayChecker can start the boss dungeon once server
		// times are checked; every other state is consumed here.
		if(UnitySingleton<DataManager>.instance.resultButtonState != DataManager.SelectResultButtonState.BossStagePlay) {
			UnitySingleton<DataManager>.instance.resultButtonState = DataManager.SelectResultButtonState.None;	
		}
	}

	/// <summary>
	/// Reads server time once and hands the same value to both checks, so both buttons are judged
	/// against the same instant.
	/// </summary>
	private void GoodsFlushComplete() {
		DateTime serverTime = UtilManager.ReturnServerDateTime();
		GuerrillaPlayChecker(serverTime);
		BossDungeonPlayChecker(serverTime);
	}

	/// <summary>
	/// Table start_time and end_time are parsed as whole hours, and the first entry that contains
	/// the current hour wins. For example, with server time 18:30 and a window of 18 to 20, 18
	/// &gt;= 18 and 18 &lt; 20 hold, eTime is 19, the end is 19:59:59, and 1:29:29 remains.
	/// </summary>
	private void GuerrillaPlayChecker(DateTime serverTime)
	{
		// 게릴라 던전 플레이 타입 체크

		CDayDungeon[] dayDungeons = UnitySingleton<NetworkTableHelper>.instance.GetDayDungeon();
		if(dayDungeons == null || dayDungeons.Length <= 0) {
			EventDungeonIconState(GameMode.Guerrilla, false);
		} else {
            for(int i = 0; i < dayDungeons.Length; i++)
            {
                int startTime = int.Parse(dayDungeons[i].start_time);
                int endTime = int.Parse(dayDungeons[i].end_time);
                // Midnight is compared as hour 24, so 00:xx counts as the last hour of a day
                // against the table's hours.
                int checkServerTime = serverTime.Hour == 0 ? 24 : serverTime.Hour;
				if(checkServerTime >= startTime && checkServerTime < endTime) {
					int eTime = endTime - 1;	// 19시 나와야 하므로 거꾸로 19시까지 돌려줌
					DateTime gTimeOver = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, eTime, 59, 59);
					TimeSpan gTimeRemain = gTimeOver - serverTime;

					guerrillaRemainHour = gTimeRemain.Hours;
					if(guerrillaRemainHour < 0) {
						// 뺀 상황에서 0 밑이 될때만 처리해놈
						guerrillaRemainHour = 0;
					}
					guerrillaRemainMinute = gTimeRemain.Minutes;
					guerrillaRemainSecond = gTimeRemain.Seconds;

					EventDungeonIconState(GameMode.Guerrilla, true);

					// Checks run again on every goods refresh and every focus gain, so an existing
					// timer is cancelled first; otherwise two repeating invokes would subtract two
					// seconds per second.
					if(IsInvoking("GuerrillaTimer")) {
						CancelInvoke("GuerrillaTimer");
					}

					// 타이머
					InvokeRepeating("GuerrillaTimer", 0.0f, 1.0f);

					break;
				} else {
					// A non-matching entry disables the button, but a later matching entry enables
					// it again before the loop breaks.
					EventDungeonIconState(GameMode.Guerrilla, false);
				}
            }
		}
	}

	/// <summary>
	/// remain_time is a number of seconds added to the server timestamp to get the window's end.
	/// The window is open when that end falls on a later date, or on the same date with an earlier
	/// hour, or the same hour and a minute not yet passed. For example, at 14:10 with 3000 seconds,
	/// the end is 15:00, 14 &lt; 15 holds, and 0:50:00 remains.
	/// </summary>
	private void BossDungeonPlayChecker(DateTime serverTime)
	{
		// 보스 던전 플레이 타입 체크
        CBossDungeonTime[] bossDungeonTimes = UnitySingleton<NetworkTableHelper>.instance.GetBossDungeonTime();
        if (bossDungeonTimes == null || bossDungeonTimes.Length <= 0)
        {
			EventDungeonIconState(GameMode.Boss, false);
        }
        else
        {
			for (int i = 0; i < bossDungeonTimes.Length; i++)
			{
                double current = UtilManager.ReturnServerTimeStamp();
                double endTime = current + double.Parse(bossDungeonTimes[i].remain_time);
                DateTime epochEndTime = UtilManager.ConvertFromUnixTimestamp(endTime);
                int checkServerTime = serverTime.Hour;
				bool check = false;
				if(serverTime.Date < epochEndTime.Date) {
					check = true;
				} else if(serverTime.Year == epochEndTime.Year && serverTime.Month == epochEndTime.Month && serverTime.Day == epochEndTime.Day) {
					// checkServerTime and epochEndTime.Hour are both on the 0..23 scale, so on the
					// end date the 0 o'clock hour is compared as 0.
					if(checkServerTime < epochEndTime.Hour) {
						check = true;
					} else if(checkServerTime == epochEndTime.Hour && serverTime.Minute <= epochEndTime.Minute) {
						check = true;
					}
				}

				if(check) {
					TimeSpan remainTime = epochEndTime - serverTime;

					bossRemainDay = remainTime.Days;

					bossRemainHour = remainTime.Hours;
					if(bossRemainHour < 0) {
						bossRemainHour = 0;
					}
					bossRemainMinute = remainTime.Minutes;
					bossRemainSecond = remainTime.Seconds;

					EventDungeonIconState(GameMode.Boss, true);

					if(IsInvoking("BossDungeonTimer")) {
						CancelInvoke("BossDungeonTimer");
					}

					InvokeRepeating("BossDungeonTimer", 0.0f, 1.0f);

					// Starts the boss dungeon straight away when Init kept BossStagePlay from the
					// result screen; SupportPanelClose later resets that state to None.
					if(UnitySingleton<DataManager>.instance.resultButtonState == DataManager.SelectResultButtonState.BossStagePlay) {
						StartBossDungeonGame(null);
					}
					break;
				} else {
					EventDungeonIconState(GameMode.Boss, false);
				}
			}
        }
	}

	/// <summary>
	/// Active buttons get a white colour, a gradient and an enabled collider; inactive ones are
	/// tinted, lose the gradient and have the collider disabled, so they take no clicks. The button
	/// object is then deactivated and reactivated, which runs its components' OnDisable and
	/// OnEnable. Modes other than Guerrilla and Boss are ignored.
	/// </summary>
	private void EventDungeonIconState(GameMode gameMode, bool isActive)
	{
		switch(gameMode) {
			case GameMode.Guerrilla:
				if(isActive) {
					stageSelectGuerrillaButton.GetComponent<UISprite>().color = Color.white;
					stageSelectGuerrillaButton.GetComponent<BoxCollider>().enabled = true;

					stageSelectGuerrillaLabel.applyGradient = true;
					stageSelectGuerrillaLabel.color = Color.white;
				} else {
					stageSelectGuerrillaButton.GetComponent<UISprite>().color = CustomColor.NguiDeActive;
					stageSelectGuerrillaButton.GetComponent<BoxCollider>().enabled = false;

					stageSelectGuerrillaLabel.applyGradient = false;
					stageSelectGuerrillaLabel.color = CustomColor.NguiDeActive;
				}

				stageSelectGuerrillaButton.SetActive(false);
				stageSelectGuerrillaButton.SetActive(true);
				break;
			case GameMode.Boss:
				if(isActive) {
					stageSelectBossButton.GetComponent<UISprite>().color = Color.white;
					stageSelectBossButton.GetComponent<BoxCollider>().enabled = true;

					stageSelectBossLabel.applyGradient = true;
					stageSelectBossLabel.color = Color.white;
				} else {
					stageSelectBossButton.GetComponent<UISprite>().color = CustomColor.NguiDeActive;
					stageSelectBossButton.GetComponent<BoxCollider>().enabled = false;

					stageSelectBossLabel.applyGradient = false;
					stageSelectBossLabel.color = CustomColor.NguiDeActive;
				}

				stageSelectBossButton.SetActive(false);
				stageSelectBossButton.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Counts down one second per call with borrowing; for example, 1:00:00 becomes 0:59:59. At
	/// 0:00:00 it disables the button and returns; the repeating invoke keeps calling it, and each
	/// call disables the button again.
	/// </summary>
	private void GuerrillaTimer()
	{
		if(guerrillaRemainSecond == 0) {
			if(guerrillaRemainMinute == 0) {
				if(guerrillaRemainHour == 0) {
					EventDungeonIconState(GameMode.Guerrilla, false);

					return;
				} else {
					guerrillaRemainHour -= this.minusSecondValue;
					guerrillaRemainMinute = 59;
					guerrillaRemainSecond = 59;
				}
			} else {
				guerrillaRemainMinute -= this.minusSecondValue;
				guerrillaRemainSecond = 59;
			}
		} else {
			guerrillaRemainSecond -= this.minusSecondValue;
		}

		EventDungeonIconState(GameMode.Guerrilla, true);
	}

	/// <summary>
	/// Same countdown with a day part: 1d 0:00:00 becomes 0d 23:59:59 and returns without
	/// re-enabling the button on that tick.
	/// </summary>
	private void BossDungeonTimer()
	{
		if(bossRemainSecond == 0) {
			if(bossRemainMinute == 0) {
				if(bossRemainHour == 0) {
					if(bossRemainDay == 0) {
						EventDungeonIconState(GameMode.Boss, false);
					} else {
						bossRemainDay -= this.minusSecondValue;
						bossRemainHour = 23;
						bossRemainMinute = 59;
						bossRemainSecond = 59;
					}
					return;
				} else {
					bossRemainHour -= this.minusSecondValue;
					bossRemainMinute = 59;
					bossRemainSecond = 59;
				}
			} else {
				bossRemainMinute -= this.minusSecondValue;
				bossRemainSecond = 59;
			}
		} else {
			bossRemainSecond -= this.minusSecondValue;
		}

		EventDungeonIconState(GameMode.Boss, true);
	}

	private void StageBasePlay(int clearStageIndex) {
		SetChapterStage(clearStageIndex);
	}

	/// <summary>
	/// When the clear index is below the first stage index, the stage one past the first index is
	/// selected instead.
	/// </summary>
	private void StageReplay() {
		int finalClearStageIndex = UnitySingleton<DataManager>.instance.GETStageClearIndex;

		if(finalClearStageIndex < UnitySingleton<DataManager>.instance.GETFirstStageIndex) {
			finalClearStageIndex = (UnitySingleton<DataManager>.instance.GETFirstStageIndex + 1);
		}

		Debug.Log("finalClearStageIndex is = " + finalClearStageIndex);

		SetChapterStage(finalClearStageIndex);
	}

	/// <summary>
	/// At the last stage of the last chapter the cleared stage stays selected. From chapter 0 the
	/// selection jumps to a fixed stage index, which is also written to FinalClearStage. Otherwise
	/// it moves to clear index + 1, falling back to the clear index if that would reach
	/// GETFinalStageIndex.
	/// </summary>
	private void StageNextPlay() {
		if(UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapter && UnitySingleton<DataManager>.instance.Stage == Common.MaxStage) {
			SetChapterStage(UnitySingleton<DataManager>.instance.GETStageClearIndex);
		} else {
			int finalClearStageIndex = UnitySingleton<DataManager>.instance.GETStageClearIndex;
			int nextStageIndex = 0;
			if(UnitySingleton<DataManager>.instance.Chapter == 0) {
				nextStageIndex = 18000001;
				CustomPlayerPrefs.SetIntData(DataKey.FinalClearStage, nextStageIndex);
			} else {
				nextStageIndex = finalClearStageIndex + 1;
			}

			if(nextStageIndex >= UnitySingleton<DataManager>.instance.GETFinalStageIndex) {
				nextStageIndex = finalClearStageIndex;
			}

			SetChapterStage(nextStageIndex);
		}	
	}

	private void StageGetStuffPlay() {
		int nextStageIndex = UnitySingleton<DataManager>.instance.GETStuffStageIndex;
		
		SetChapterStage(nextStageIndex);
	}

	/// <summary>
	/// Splits a stage index into chapter and stage through DataManager and writes both back there
	/// and to both chapter fields. It snaps the scroll view to one 1136-unit bar per chapter
	/// (chapter 3 gives x = -3408), then defers FirstSelect so the bars are in place.
	/// </summary>
	private void SetChapterStage(int stageIndex) {
		int chapter = UnitySingleton<DataManager>.instance.GetChangedChapter(stageIndex);
		int stage = UnitySingleton<DataManager>.instance.GetChangedStage(stageIndex);
		UnitySingleton<DataManager>.instance.Stage = stage;
		selectedChapter = chapter;
		UnitySingleton<DataManager>.instance.Chapter = selectedChapter;
		currentSelectedChapter = selectedChapter;
		m_ScrollView.localPosition = Vector3.left * selectedChapter * 1136.0f;

		Invoke("FirstSelect", 0.0f);
	}

	private void FirstSelect() {
		Transform tf = null;

		if(selectedChapter == 0) {
			// Button paths combine bar name, chapter and stage; chapter 2 stage 4, for example, is
			// looked up as "StageBar2/StageButton/2 - 4".
			tf = m_ScrollView.Find(string.Format("StageBarTutorial{0}/StageButton/{0} - {1}", selectedChapter, UnitySingleton<DataManager>.instance.Stage));
		} else {
			tf = m_ScrollView.Find(string.Format("StageBar{0}/StageButton/{0} - {1}", selectedChapter, UnitySingleton<DataManager>.instance.Stage));
		}
		
		if(tf) {
			UIStageButton button = tf.gameObject.GetComponent<UIStageButton>();
			if(button) {
				// A button already selected is not clicked again; control then falls through to
				// restoring beforeStage.
				if(!button.Select) {
					isChildLock = button.isLock;
					UnitySingleton<DataManager>.instance.Chapter = selectedChapter;
					tf.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);	
					return;				
				}
			}
		}

		UnitySingleton<DataManager>.instance.Stage = beforeStage;
	}

	/// <summary>
	/// Fills the display panel for currentSelectedChapter and DataManager.Stage. The title text id
	/// is offset by chapter, so chapter 2 reads text 13000064. Infinity mode shows a fixed text in
	/// place of the stage's Mandu cost.
	/// </summary>
	private void MapInfo(GameObject go) {
		DataManager data = UnitySingleton<DataManager>.instance;
		selectedStageInfo = data.GetStageInfo(currentSelectedChapter, UnitySingleton<DataManager>.instance.Stage).Value;

		string detailstage = string.Format("{0} {1}-{2}", data.GetText(13000062 + data.Chapter), data.Chapter, data.Stage);

		string reqlv = string.Format(data.GetText(13000073), selectedStageInfo.OpenLevel);

		string manducnt = string.Empty;
		if(UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity) {
			if(UnitySingleton<DataManager>.instance.GETInfinityDifficulty == 0) {
				manducnt = UnitySingleton<DataManager>.instance.GetText(13001456);
			} else {
				manducnt = UnitySingleton<DataManager>.instance.GetText(13001456);
			}
		} else {
			manducnt = selectedStageInfo.Mandu.ToString();
		}
		
		// Four reward slots, the clear reward and then the three random rewards; a reward with no
		// icon name shows "icon_emptyslot".
		string[] itemIcon = new string[4];

		itemIcon[0] = Singleton<NGUIHelper>.instance.GetItemIconName(selectedStageInfo.ClearRewardID) != string.Empty ? Singleton<NGUIHelper>.instance.GetItemIconName(selectedStageInfo.ClearRewardID) : "icon_emptyslot";
		itemIcon[1] = Singleton<NGUIHelper>.instance.GetItemIconName(selectedStageInfo.randReward1) != string.Empty ? Singleton<NGUIHelper>.instance.GetItemIconName(selectedStageInfo.randReward1) : "icon_emptyslot";
		itemIcon[2] = Singleton<NGUIHelper>.instance.GetItemIconName(selectedStageInfo.randReward2) != string.Empty ? Singleton<NGUIHelper>.instance.GetItemIconName(selectedStageInfo.randReward2) : "icon_emptyslot";
		itemIcon[3] = Singleton<NGUIHelper>.instance.GetItemIconName(selectedStageInfo.randReward3) != string.Empty ? Singleton<NGUIHelper>.instance.GetItemIconName(selectedStageInfo.randReward3) : "icon_emptyslot";

		stageSelectDisplayPanel.SetStageInfo(new StageSelectDisplayStageInfo(detailstage, reqlv, manducnt, itemIcon));

		// Until the tutorial is cleared, the mandu cost panel is raised to depth 10001. After
		// that, stages at or past MaxStage show a "grade_"-prefixed frame taken from randReward1's
		// grade.
		if(CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0) {
			stageSelectDisplayPanel.stageUseManduRoot.GetComponentInParent<UIPanel>().depth = 10001;
		} else if(data.Stage >= Common.MaxStage) {
			if(Singleton<NGUIHelper>.instance.GetItemIconGrade(selectedStageInfo.randReward1) != string.Empty) {
				stageSelectDisplayPanel.SetBossReward(true, string.Format("grade_{0}", Singleton<NGUIHelper>.instance.GetItemIconGrade(selectedStageInfo.randReward1)));
			} else {
				stageSelectDisplayPanel.SetBossReward(false, "icon_emptyslot");
			}
		} else {
			stageSelectDisplayPanel.SetBossReward(false, "icon_emptyslot");
		}

		UnitySingleton<StageSelectBGController>.instance.SelectBG(data.Chapter, data.Stage);
	}

	/// <summary>
	/// Calls FirstSelect synchronously so isChildLock reflects the next stage. If it is locked, the
	/// popup shows for one second and the last cleared stage is reselected on a deferred
	/// FirstSelect; if not, the normal game starts.
	/// </summary>
	private void NextPlayLockCheck() {
		FirstSelect();

		if(isChildLock) {
			lockStageClickPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false);
			if(lockStageClickPanel) {
				lockStageClickPanel.SendMessage("SetText", 13100097, SendMessageOptions.DontRequireReceiver);
			}

			if(IsInvoking("LockStagePopupDelayHide")) {
				CancelInvoke("LockStagePopupDelayHide");
			}
			Invoke("LockStagePopupDelayHide", 1.0f);

			selectedChapter = UnitySingleton<DataManager>.instance.GetChangedChapter(UnitySingleton<DataManager>.instance.GETStageClearIndex);
			UnitySingleton<DataManager>.instance.Stage = UnitySingleton<DataManager>.instance.GetChangedStage(UnitySingleton<DataManager>.instance.GETStageClearIndex);
			Invoke("FirstSelect", 0.0f);
		} else {
			StartNormalGame(null);
		}
	}

	/// <summary>
	/// Hides the locked popup if it is still showing; it is invoked one second after each time the
	/// popup appears.
	/// </summary>
	private void LockStagePopupDelayHide() {
		CancelInvoke("LockStagePopupDelayHide");
		if(lockStageClickPanel != null && lockStageClickPanel.gameObject != null && lockStageClickPanel.gameObject.activeSelf) {
			lockStageClickPanel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Chapter 0 skips the dungeon panel and advances the UI state directly, pointing the tutorial
	/// finger first if the tutorial is not cleared. Other chapters open the Normal dungeon panel
	/// unless the selected stage is locked. The debounce stays set for clickMaxTime seconds even
	/// when the lock popup returns early.
	/// </summary>
	public void StartNormalGame(GameObject go) {
		if (isGameStart) {
			return;
		}
		isGameStart = true;

		clickCurrentTime = Time.time;
		if (currentSelectedChapter == 0) {
			if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 0) {
				Singleton<LobbyController>.instance.GETTutorialPanel.ClickedFingerPoint();
			}

			UnitySingleton<AudioManager>.instance.StopBGM();
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
		} else {
			UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Normal;

			if(isChildLock) {
				lockStageClickPanel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false);
				if(lockStageClickPanel) {
					lockStageClickPanel.SendMessage("SetText", 13100097, SendMessageOptions.DontRequireReceiver);
				}

				if(IsInvoking("LockStagePopupDelayHide")) {
					CancelInvoke("LockStagePopupDelayHide");
				}
				Invoke("LockStagePopupDelayHide", 1.0f);
				
				return;
			}

			dungeonTable[UnitySingleton<DataManager>.instance.GETGameMode].ShowPanel();
			
			SupportPanelOpen();
		}
	}

	/// <summary>
	/// Mode and panel change only when InfinityWarCheck invokes the callback; if it never does, the
	/// screen stays as it was.
	/// </summary>
	public void StartInfinityGame(GameObject go) {

        // 무한의 탑 에셋번들 체크
        UnitySingleton<AssetBundleController>.instance.InfinityWarCheck(() => {
            UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Infinity;

            dungeonTable[UnitySingleton<DataManager>.instance.GETGameMode].ShowPanel();

            SupportPanelOpen();
        });

		
	}

	public void StartGuerrillaGame(GameObject go) {
		UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Guerrilla;
		
		dungeonTable[UnitySingleton<DataManager>.instance.GETGameMode].ShowPanel();

		SupportPanelOpen();
	}

	public void StartBossDungeonGame(GameObject go) {
		UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Boss;
		
		dungeonTable[UnitySingleton<DataManager>.instance.GETGameMode].ShowPanel();

		SupportPanelOpen();
	}

	private void DungeonIconClicked(GameObject go) {
		if(playGameCallBack != null) {
			playGameCallBack(go);
		}
	}

	/// <summary>
	/// Normal hides the whole display panel, Infinity hides stage info but keeps the mandu cost,
	/// and Guerrilla and Boss show it all. The start button and the goods back action are then
	/// routed to the dungeon flow so that back calls SupportPanelClose.
	/// </summary>
	private void SupportPanelOpen() {
		switch (UnitySingleton<DataManager>.instance.GETGameMode) {
		case GameMode.Normal:
			stageSelectDisplayPanel.SetPanelActive(false);
			break;
		case GameMode.Infinity:
			stageSelectDisplayPanel.SetStageInfoActive(false);
			stageSelectDisplayPanel.SetStageUseManduActive(true);
			break;
		case GameMode.Guerrilla:
			stageSelectDisplayPanel.SetPanelActive(true);
			break;
		case GameMode.Boss:
			stageSelectDisplayPanel.SetPanelActive(true);
			break;
		}
		UIEventListener.Get(stageSelectStartButton).onClick = DungeonIconClicked;
		goodsPanel.GoodsRightMove(true, false, null, SupportPanelClose);
	}

	/// <summary>
	/// Undoes SupportPanelOpen. It re-runs the event checks, restores the handlers and the display
	/// sections, and hides the open dungeon panel. HidePanel must run before GameMode is reset to
	/// Normal, because the table is indexed by the current mode. MapInfo then redraws the stage
	/// info for Normal mode.
	/// </summary>
	private void SupportPanelClose() {
		UnitySingleton<DataManager>.instance.resultButtonState = DataManager.SelectResultButtonState.None;
		goodsPanel.UpdateExternalGoods(GoodsFlushComplete);
		UIEventListener.Get(stageSelectStartButton).onClick = StartNormalGame;
		stageSelectDisplayPanel.SetPanelActive(true);
        stageSelectDisplayPanel.SetStageInfoActive(true);
        stageSelectDisplayPanel.SetStageUseManduActive(true);
		goodsPanel.GoodsRightMove(true, false, null, RevertLobby);

		dungeonTable[UnitySingleton<DataManager>.instance.GETGameMode].HidePanel();

		UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Normal;
		MapInfo(null);
	}

	private void RevertLobby() {
		UnitySingleton<DataManager>.instance.GETGameMode = GameMode.Normal;
		UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_BACK);
	}

	/// <summary>
	/// Maps server error codes to popups; the level error formats the selected stage's OpenLevel
	/// into its text, and codes not listed are ignored.
	/// </summary>
	public void GamePlayFail(string data) {
		if(data == "E_NOT_STAGE") {
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, 13100021, 13100020, string.Empty, string.Empty);
		} else if(data == "E_COIN_LACK") {
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoManduCashShopOk, GoCashShopCancel, 13000055, 13000048, string.Empty, string.Empty);
		} else if(data == "E_CHAR_LEVEL") {
			UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false);
			if(panel) {
				panel.SendMessage("SetText", string.Format(UnitySingleton<DataManager>.instance.GetText(13000047), selectedStageInfo.OpenLevel.ToString()), SendMessageOptions.DontRequireReceiver);
			}
		} else if(data == "E_MONEY_LACK") {
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.DOUBLE, GoMoneyCashShopOk, GoCashShopCancel, 13000054, 13000013, string.Empty, string.Empty);
		}
	}

	private void GoMoneyCashShopOk(GameObject go) {
		Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.MONEY, false);
	}

	private void GoManduCashShopOk(GameObject go) {
		Singleton<LobbyController>.instance.OpenCashShop(MarketItemType.MANDU, false);
	}

	private void GoCashShopCancel(GameObject go) {
	}

	private void ReadyOk(GameObject go) {
	}

	/// <summary>
	/// Ignored while the arrow is disabled, so clicks during a scroll do nothing; both arrows stay
	/// off until MoveScroll arrives.
	/// </summary>
	private void LeftArrow(GameObject go) {
		if(leftArrowBtn.enabled) {
			leftArrowBtn.enabled = false;
			if(selectedChapter > 0) {
				rightArrowBtn.enabled = false;
				currentSelectedChapter -= 1;
				ArrowButtonEvent(ArrowSelectDirection.LEFT_ARROW_CLK);
			}
		}
	}

	private void RightArrow(GameObject go) {
		if(rightArrowBtn.enabled) {
			rightArrowBtn.enabled = false;
			if(selectedChapter < Common.MaxChapter) {
				leftArrowBtn.enabled = false;
				currentSelectedChapter += 1;
				ArrowButtonEvent(ArrowSelectDirection.RIGHT_ARROW_CLK);
			}
		}
	}

	/// <summary>
	/// Target x is the resting chapter's position shifted one bar; for example, right from chapter
	/// 2 gives -2272 - 1136 = -3408, the same x SetChapterStage uses for chapter 3.
	/// </summary>
	private void ArrowButtonEvent(ArrowSelectDirection arrowClickDir) {
		float checkDir = 0;
		switch (arrowClickDir) {
		case ArrowSelectDirection.LEFT_ARROW_CLK:
			checkDir = 1136.0f;
			break;
		case ArrowSelectDirection.RIGHT_ARROW_CLK:
			checkDir = -1136.0f;
			break;
		}

		scrollTargetPos = Vector3.right * (selectedChapter * -1136.0f + checkDir);
		isButtonMove = true;
	}

	/// <summary>
	/// Clears the start debounce once clickMaxTime has passed; a click at t = 10 is released on the
	/// first frame after t = 13.
	/// </summary>
	void Update() {
		if(isGameStart) {
			if(Time.time - clickCurrentTime > clickMaxTime) {
				isGameStart = false;
			}
		}

		if(isButtonMove) {
			MoveScroll(ref isButtonMove, scrollTargetPos);
		}
	}

	/// <summary>
	/// Lerps from the current position with a factor that grows as correctionAddTime * scrollSpeed,
	/// so with speed 6 it reaches the target about 1/6 s after starting. Within one unit it ends
	/// the move, re-enables the arrows, syncs selectedChapter, saves the stage and forces stage 1,
	/// clicks that button, and updates arrow visibility.
	/// </summary>
	private void MoveScroll(ref bool isMove, Vector3 targetPos) {
		correctionAddTime += Time.deltaTime;
		m_ScrollView.localPosition = Vector3.Lerp(m_ScrollView.localPosition, targetPos, correctionAddTime * scrollSpeed);
		
		if (Mathf.Abs(m_ScrollView.localPosition.x - targetPos.x) < 1.0f) {									
			leftArrowBtn.enabled = true;
			rightArrowBtn.enabled = true;
								
			correctionAddTime = 0.0f;
			
			isMove = false;
			selectedChapter = currentSelectedChapter;

			beforeStage = UnitySingleton<DataManager>.instance.Stage;
			UnitySingleton<DataManager>.instance.Stage = 1;

			FirstSelect();

			leftButton.SetActive(selectedChapter == 0 ? false : true);
			rightButton.SetActive(selectedChapter == Common.MaxChapter ? false : true);
		}
	}

	/// <summary>
	/// On losing focus both countdowns stop; on regaining it the goods refresh re-runs the
	/// server-time checks, which restart the timers with recomputed values when the tutorial is
	/// cleared.
	/// </summary>
	void OnApplicationFocus(bool isFocused) {

		if(isFocused) {
			if (goodsPanel)
		    {
		        // 튜토리얼 끝나지 않았으면 플래시 하지 않는다
		        if (CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear) == 1)
		        {
		            goodsPanel.UpdateExternalGoods(GoodsFlushComplete);
		        }
		        else
		        {
		            goodsPanel.UpdateExternalGoods();
		        }			    
		    }
		    
		    
		} else {
			CancelInvoke("GuerrillaTimer");
			CancelInvoke("BossDungeonTimer");
		}
	}

	public override void OnDestroy() {
		base.OnDestroy();
		
		// Removes the command registered in Init under the same key.
		Singleton<CommandManager>.instance.Remove(GameStartString);
	}
}
