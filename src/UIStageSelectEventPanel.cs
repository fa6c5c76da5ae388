/*
 * Runs an event-dungeon stage picker panel for two game modes, Guerrilla and Boss. SetEventPanel
 * hides the panel, caches the child widgets of each select button and resets their reward
 * displays, then starts a chain of two server requests whose final callback, GoodsFlushComplete,
 * fills in reward progress, finds the open schedule entry, starts a one-second countdown, picks a
 * default stage button and shows the panel again. The countdown fields are shared by that
 * callback, the two timer methods and IsRemainderTimeState. When the countdown ends, TimerExit
 * shows a popup whose button sends the UI back. Regaining application focus reruns the refresh
 * step, and losing it stops both timers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANVAREX;
using NetworkPacketProtocol;

public partial class UIStageSelectEventPanel : UIPanelBase
{
    /// <summary>
    /// Button index i stands for stage i + 1 and lines up with index i in every cached widget array
    /// and in rewardBoxTable.
    /// </summary>
    public GameObject[] selectButtons;
    public UITexture eventDungeonImage;
    public UILabel stageReminderTimeLabel;

    /// <summary>
    /// Filled in SetEventPanel; GoodsFlushComplete and SelectedStageButton index these by button
    /// position, so SetEventPanel must run first.
    /// </summary>
    UISprite[] selectButtonBGs;
    UILabel[] selectButtonLabels;
    UILabel[] selectButtonRemainLabels;

    /// <summary>
    /// Per-button reward widgets, sized and filled in SetEventPanel alongside the arrays above.
    /// </summary>
    UILabel[] rewardInfoLabels;
    UILabel[] rewardClearCountLabels;
    UISprite[] rewardProgressForeGrounds;

    /// <summary>
    /// Maps a button index to that button's "RewardBoxes" child, whose three box sprites are
    /// switched between closed and open.
    /// </summary>
    Dictionary<int, GameObject> rewardBoxTable = new Dictionary<int, GameObject>();

    int currentChapter = 0;
    int selectedStageIndex = 0;

    /// <summary>
    /// Amount each timer tick subtracts from the unit it lowers; with 1 and a one-second repeat,
    /// the countdown moves one second per tick.
    /// </summary>
    int minusSecondValue = 1;
    
    /// <summary>
    /// Countdown state, set from a TimeSpan in GoodsFlushComplete and lowered by RemainderTimer
    /// (Guerrilla, days unused) or BossDungeonTimer (Boss, days included).
    /// </summary>
    int remainDay;
    int remainHour;
    int remainMinute;
    int remainSecond;

    /// <summary>
    /// Stays MAX until SetEventPanel stores the real mode; the switches below act only on Guerrilla
    /// and Boss, so any other mode passes through them doing nothing.
    /// </summary>
    GameMode currentGameMode = GameMode.MAX;

    /// <summary>
    /// Stage 1 info of the open chapter, used here only for the banner image name.
    /// </summary>
    StageInfo stageInfo;

    /// <summary>
    /// Chapter of the open schedule entry, read by SelectedStageButton for its stage lookups; stage
    /// is always set to 1.
    /// </summary>
    int chapter = 0;
    int stage = 0;

    protected override void PopupClose(GameObject go)
    {

    }

    /// <summary>
    /// Entry point: prepares the widgets synchronously, then leaves the rest to server callbacks,
    /// so the panel is only filled after EventDungeonClearCountComplete and GoodsFlushComplete have
    /// run.
    /// </summary>
    public void SetEventPanel(GameMode gameMode)
    {
        // Alpha 0 keeps the panel invisible while data loads; GoodsFlushComplete sets it back to 1
        // at its end.
        GetComponent<UIPanel>().alpha = 0;

        currentGameMode = gameMode;

        // Every array gets the button count so a single index addresses one button across all of
        // them.
        selectButtonBGs = new UISprite[selectButtons.Length];
        selectButtonLabels = new UILabel[selectButtons.Length];
        rewardInfoLabels = new UILabel[selectButtons.Length];
        rewardClearCountLabels = new UILabel[selectButtons.Length];
        rewardProgressForeGrounds = new UISprite[selectButtons.Length];

        // Clearing first lets a repeated SetEventPanel call re-add the same keys, since
        // Dictionary.Add throws on a duplicate key.
        rewardBoxTable.Clear();

        for (int i = 0; i < selectButtons.Length; ++i)
        {
            // All buttons share one handler; SelectedStageButton tells them apart by GameObject
            // name.
            UIEventListener.Get(selectButtons[i]).onClick = SelectedStageButton;

            var trans = selectButtons[i].transform;

            if (trans)
            {
                // Each button must have children named "Background", "StageText",
                // "RewardInfoText", "RewardClearCountText", "ArchiveProgress/FG" and
                // "RewardBoxes"; a missing one makes FindChild return null and the GetComponent
                // call throw.
                selectButtonBGs[i] = trans.FindChild("Background").GetComponent<UISprite>();
                selectButtonLabels[i] = trans.FindChild("StageText").GetComponent<UILabel>();

                rewardInfoLabels[i] = trans.FindChild("RewardInfoText").GetComponent<UILabel>();
                rewardInfoLabels[i].text = UnitySingleton<DataManager>.instance.GetText(13001546);

                rewardClearCountLabels[i] = trans.FindChild("RewardClearCountText").GetComponent<UILabel>();
                // The clear-count label starts formatted with 0 and white, matching the empty
                // progress bar set just below.
                rewardClearCountLabels[i].text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001547), 0);
                rewardClearCountLabels[i].color = Color.white;

                rewardProgressForeGrounds[i] = trans.FindChild("ArchiveProgress").FindChild("FG").GetComponent<UISprite>();
                rewardProgressForeGrounds[i].fillAmount = 0f;

                rewardBoxTable.Add(i, trans.FindChild("RewardBoxes").gameObject);

                // All three boxes start closed; the third uses the separate last-box sprite, which
                // GoodsFlushComplete later swaps for its open form.
                rewardBoxTable[i].transform.FindChild("RewardBox1").GetComponent<UISprite>().spriteName = "result_nomalbox_close";
                rewardBoxTable[i].transform.FindChild("RewardBox2").GetComponent<UISprite>().spriteName = "result_nomalbox_close";
                rewardBoxTable[i].transform.FindChild("RewardBox3").GetComponent<UISprite>().spriteName = "result_lastbox_close";
            }
        }

        // First server request; its callback gets a return code and a data string.
        Singleton<NetworkTableController>.instance.EventDunGeonClearCount(EventDungeonClearCountComplete);
    }

    /// <summary>
    /// Only a "RET_OK" code leads anywhere; any other code ends the chain here, so the panel stays
    /// at alpha 0.
    /// </summary>
    void EventDungeonClearCountComplete(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            var eventStageCount = UnitySingleton<NetworkTableHelper>.instance.GetEventDungeonDayCount();

            if( eventStageCount.day_stage_count.Length < 0)
            {
                switch (currentGameMode)
                {
                    case GameMode.Guerrilla:
                        TimerExit(GameMode.Guerrilla);
                        break;
                    case GameMode.Boss:
                        TimerExit(GameMode.Boss);
                        break;
                }
            }
            else
            {
                // Each mode reads its own schedule from NetworkTableHelper here; unless a branch
                // returns through TimerExit, control moves on to the coin refresh request.
                switch (currentGameMode)
                {
                    case GameMode.Guerrilla:
                        var guerrillaDungeonStages = UnitySingleton<NetworkTableHelper>.instance.GetDayDungeon();
                        if( guerrillaDungeonStages.Length < 0)
                        {
                            TimerExit(GameMode.Guerrilla);
                            return;
                        }
                        break;
                    case GameMode.Boss:
                        var bossDungeonStage = UnitySingleton<NetworkTableHelper>.instance.GetBossDungeonTime();
                        if (bossDungeonStage.Length < 0)
                        {
                            TimerExit(GameMode.Boss);
                            return;
                        }
                        break;
                }

                // Second server request; GoodsFlushComplete does the actual layout and is also
                // reused by OnApplicationFocus.
                Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
            }
        }
    }

    /// <summary>
    /// Lays out the panel in three steps: a once-per-day reset of saved choices, reward progress
    /// per stage, then the mode's open schedule entry with its countdown and default selection.
    /// </summary>
    void GoodsFlushComplete(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            // Server time, not device time, drives the day check and both schedule comparisons.
            DateTime now = UtilManager.ReturnServerDateTime();
            string gameMode = UtilManager.EnumToString(currentGameMode);

            // The stored marker is year, month and day joined by underscores without zero padding,
            // kept separately per game mode.
            string confirmDate = CustomPlayerPrefs.GetStringData(string.Format(DataKey.EventStageTodayConfirm, gameMode));

            // On the first refresh of a new server day for this mode, the saved button position
            // goes back to 0 and reward-confirm flags are removed before the marker is updated.
            if ( confirmDate != string.Format("{0}_{1}_{2}", now.Year, now.Month, now.Day))
            {
                CustomPlayerPrefs.SetIntData(string.Format(DataKey.EventStageClearSelectPos, gameMode), 0);
                CustomPlayerPrefs.SetStringData(string.Format(DataKey.EventStageTodayConfirm, gameMode), string.Format("{0}_{1}_{2}", now.Year, now.Month, now.Day));

                // These loop variables are locals that hide the chapter and stage fields; the
                // fields are not touched here. Only keys built with the last reward count are
                // checked, and a key is deleted only when it reads true.
                foreach(int chapter in UnitySingleton<DataManager>.instance.GETStageTable.Keys)
                {
                    var chapterStages = UnitySingleton<DataManager>.instance.GETStageTable[chapter];

                    foreach(int stage in chapterStages.Keys)
                    {
                        var rewardCheckKeyString = string.Format(DataKey.EventStageRewardConfirm, 
                                                                gameMode, 
                                                                chapterStages[stage].StageID, 
                                                                chapter, 
                                                                stage, 
                                                                (int)EventDungeonClearRewardGameCount.rewardLastCount);

                        if(CustomPlayerPrefs.GetBoolData(rewardCheckKeyString) == true)
                        {
                            CustomPlayerPrefs.DeleteRegistKey(rewardCheckKeyString);
                        }
                    }
                }
            }

            // Per-stage play counts for today from the server; a null result or null array skips
            // the reward display entirely.
            var serverTranceGameCount = UnitySingleton<NetworkTableHelper>.instance.GetEventDungeonDayCount();

            if (serverTranceGameCount != null && serverTranceGameCount.day_stage_count != null)
            {
                for (int i = 0; i < serverTranceGameCount.day_stage_count.Length; ++i)
                {
                    // Server stage numbers are 1-based, so stage 1 maps to button index 0; a stage
                    // outside 1..selectButtons.Length would index past the arrays.
                    int stage = int.Parse(serverTranceGameCount.day_stage_count[i].stage);
                    int selectStageButtonIndex = stage - 1;
                    int stageClearRewardChallengeCount = int.Parse(serverTranceGameCount.day_stage_count[i].game_count);

                    // Counts at or above the last threshold are shown as that threshold, so the
                    // label and bar never go past full.
                    if(stageClearRewardChallengeCount >= EventDungeonClearRewardGameCount.rewardLastCount)
                    {
                        stageClearRewardChallengeCount = EventDungeonClearRewardGameCount.rewardLastCount;
                    }

                    rewardClearCountLabels[selectStageButtonIndex].text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001547), stageClearRewardChallengeCount);

                    // Each threshold is tested on its own, so reaching the last one in one refresh
                    // opens all three boxes at once when the thresholds rise in order.
                    if (stageClearRewardChallengeCount >= EventDungeonClearRewardGameCount.reward1Count)
                    {
                        rewardBoxTable[selectStageButtonIndex].transform.FindChild("RewardBox1").GetComponent<UISprite>().spriteName = "result_nomalbox_open";
                    }

                    if (stageClearRewardChallengeCount >= EventDungeonClearRewardGameCount.reward2Count)
                    {
                        rewardBoxTable[selectStageButtonIndex].transform.FindChild("RewardBox2").GetComponent<UISprite>().spriteName = "result_nomalbox_open";
                    }

                    if (stageClearRewardChallengeCount >= EventDungeonClearRewardGameCount.rewardLastCount)
                    {
                        rewardBoxTable[selectStageButtonIndex].transform.FindChild("RewardBox3").GetComponent<UISprite>().spriteName = "result_lastbox_open";

                        // The orange label marks a stage whose last reward box is open.
                        rewardClearCountLabels[selectStageButtonIndex].color = CustomColor.NguiOrange;
                    }

                    // Bar fill is the clamped count divided by the last threshold.
                    SetProgressBar(rewardProgressForeGrounds[selectStageButtonIndex], stageClearRewardChallengeCount, EventDungeonClearRewardGameCount.rewardLastCount);
                }
            }

            // Finds the schedule entry open at the current server time and builds the panel around
            // it.
            switch (currentGameMode)
            {
                case GameMode.Guerrilla:
                    var guerrillaDungeonStages = UnitySingleton<NetworkTableHelper>.instance.GetDayDungeon();

                    for (int i = 0; i < guerrillaDungeonStages.Length; ++i)
                    {
                        // Guerrilla entries give whole-hour bounds; the entry is open for hours in
                        // [start_time, end_time).
                        var startTime = int.Parse(guerrillaDungeonStages[i].start_time);
                        var endTime = int.Parse(guerrillaDungeonStages[i].end_time);

                        int chapter = int.Parse(guerrillaDungeonStages[i].dungeon_chapter);
                        // Hour 0 is compared as 24. At 13:00 an entry with start 12 and end 14
                        // matches, since 12 ≤ 13 < 14.
                        int nowServerTimeLong = (now.Hour == 0) ? 24 : now.Hour;

                        if (nowServerTimeLong >= startTime && nowServerTimeLong < endTime)
                        {
                            // The end moment is the last second of the hour before end_time on
                            // today's date: end 14 gives 13:59:59.
                            int endHour = endTime - 1;
                            DateTime endDateTime = new DateTime(now.Year, now.Month, now.Day, endHour, 59, 59);

                            // The chapter goes both to this panel and to DataManager, where
                            // SelectedStageButton and other screens read it back.
                            this.chapter = chapter;
                            UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter = chapter;
                            stage = 1;
                            // Stage 1 of the chapter must exist, because .Value on an empty
                            // nullable throws InvalidOperationException.
                            stageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, stage).Value;

                            eventDungeonImage.mainTexture = Singleton<LobbyController>.instance.GetCardFromPath(string.Format("{0}{1}", NGUIResourcesPath.NGUIEventDungeonPath, stageInfo.dungeonImageName));

                            // Button j is labelled from stage j + 1 of the chapter; when that
                            // stage has no info, an error is logged and the label keeps its
                            // previous text.
                            for (int j = 0; j < selectButtons.Length; ++j)
                            {
                                var buttonStageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(chapter, j + 1);
                                if (buttonStageInfo.HasValue)
                                {
                                    selectButtonLabels[j].text = buttonStageInfo.Value.buttonText;
                                }
                                else
                                {
                                    Debug.LogError("stageInfo is not add value");
                                }
                            }

                            // At 13:00:00 with an end of 13:59:59 this gives 0 h 59 m 59 s; the
                            // TimeSpan's day part is not kept for Guerrilla.
                            TimeSpan remainTimeSpan = endDateTime - now;

                            remainHour = remainTimeSpan.Hours;
                            // Only the hour part is clamped at zero; minutes and seconds are taken
                            // as they are.
                            if (remainHour < 0)
                            {
                                remainHour = 0;
                            }
                            remainMinute = remainTimeSpan.Minutes;
                            remainSecond = remainTimeSpan.Seconds;

                            // With nothing left, the exit popup is shown instead of a timer; break
                            // leaves only the schedule loop.
                            if (IsRemainderTimeState())
                            {
                                TimerExit(GameMode.Guerrilla);
                                break;
                            }

                            // Cancelling first keeps a repeated refresh, such as after regaining
                            // focus, from running two timers at once.
                            if (IsInvoking("RemainderTimer"))
                            {
                                CancelInvoke("RemainderTimer");
                            }

                            // The first tick runs at once and already subtracts one second, then
                            // repeats every second.
                            InvokeRepeating("RemainderTimer", 0f, 1f);

                            // The saved position is reset to 0 on each new day and must be a valid
                            // button index.
                            int range = CustomPlayerPrefs.GetIntData(string.Format(DataKey.EventStageClearSelectPos, gameMode));

                            // Calling the click handler directly highlights the button and fills
                            // the stage info display, as a real click would.
                            SelectedStageButton(selectButtons[range]);

                            break;
                        }
                    }

                    // When no Guerrilla entry covers the current hour, no timer starts, no popup
                    // appears and the buttons keep their labels.
                    break;
                case GameMode.Boss:
                    var bossDungeonStage = UnitySingleton<NetworkTableHelper>.instance.GetBossDungeonTime();

                    for (int i = 0; i < bossDungeonStage.Length; ++i)
                    {
                        // remain_time is added in seconds to the server timestamp to get the end
                        // moment: a remain_time of "3600" ends one hour after now.
                        var serverTime = UtilManager.ReturnServerTimeStamp();
                        var remainTime = serverTime + double.Parse(bossDungeonStage[i].remain_time);
                        var endTime = UtilManager.ConvertFromUnixTimestamp(remainTime);
                        int now_Hour = now.Hour;

                        // The entry counts as open when the end is on a later date, or on the same
                        // date with a later hour, or in the same hour with the current minute at
                        // or before the end minute. With an end of 10:45, 10:30 is open and 10:50
                        // is not.
                        var timeStateCompare = false;

                        if (now.Date < endTime.Date)
                        {
                            timeStateCompare = true;
                        }
                        else if (now.Year == endTime.Year && now.Month == endTime.Month && now.Day == endTime.Day)
                        {
                            if (now_Hour < endTime.Hour)
                            {
                                timeStateCompare = true;
                            }
                            else if(now_Hour == endTime.Hour && now.Minute <= endTime.Minute)
                            {
                                timeStateCompare = true;
                            }
                        }

                        // The exit popup shows only when the last entry is reached with none open.
                        // The loop stops at the first entry that is open.
                        if(timeStateCompare == true)
                        {
                            int chapter = int.Parse(bossDungeonStage[i].dungeon_chapter);
                            this.chapter = chapter;
                            UnitySingleton<DataManager>.instance.GETBossDungeonChapter = this.chapter;
                            stage = 1;
                            stageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(UnitySingleton<DataManager>.instance.GETBossDungeonChapter, stage).Value;

                            eventDungeonImage.mainTexture = Singleton<LobbyController>.instance.GetCardFromPath(string.Format("{0}{1}", NGUIResourcesPath.NGUIEventDungeonPath, stageInfo.dungeonImageName));

                            for (int j = 0; j < selectButtons.Length; ++j)
                            {
                                var buttonStageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(chapter, j + 1);
                                if (buttonStageInfo.HasValue)
                                {
                                    selectButtonLabels[j].text = buttonStageInfo.Value.buttonText;
                                }
                                else
                                {
                                    Debug.LogError("stageInfo is not add value");
                                }
                            }

                            // Unlike the Guerrilla branch, the day part is kept so the Boss
                            // countdown can span days.
                            TimeSpan remainTimeSpan = endTime - now;

                            remainDay = remainTimeSpan.Days;
                            remainHour = remainTimeSpan.Hours;
                            if (remainHour < 0)
                            {
                                remainHour = 0;
                            }
                            remainMinute = remainTimeSpan.Minutes;
                            remainSecond = remainTimeSpan.Seconds;

                            // A negative day count means the end has already passed.
                            if (remainDay < 0)
                            {
                                TimerExit(GameMode.Boss);
                                break;
                            }

                            // IsRemainderTimeState checks hours, minutes and seconds only, not
                            // days.
                            if (IsRemainderTimeState())
                            {
                                TimerExit(GameMode.Boss);
                                break;
                            }

                            // Same cancel-then-restart order as the Guerrilla timer, for the same
                            // reason.
                            if (IsInvoking("BossDungeonTimer"))
                            {
                                CancelInvoke("BossDungeonTimer");
                            }

                            InvokeRepeating("BossDungeonTimer", 0f, 1f);

                            // When returning from a Boss stage result, the button of the stage
                            // saved under GetBossDungeonStuffStage (1-based) is selected once, and
                            // the state is reset to None so later refreshes use the saved
                            // position.
                            if (UnitySingleton<DataManager>.instance.resultButtonState == DataManager.SelectResultButtonState.BossStagePlay)
                            {
                                UnitySingleton<DataManager>.instance.resultButtonState = DataManager.SelectResultButtonState.None;
                                var stuffStage = CustomPlayerPrefs.GetIntData(DataKey.GetBossDungeonStuffStage);
                                SelectedStageButton(selectButtons[stuffStage - 1]);
                            }
                            else
                            {
                                var range = CustomPlayerPrefs.GetIntData(string.Format(DataKey.EventStageClearSelectPos, gameMode));
                                SelectedStageButton(selectButtons[range]);
                            }

                            break;
                        }
                        else if (i == bossDungeonStage.Length - 1)
                        {
                            TimerExit(GameMode.Boss);
                        }
                    }

                    break;
            }
        }
        else if (data == "E_NO_USER")
        {
            // This branch tests the data string, not ret_code; the popup's button leads to the
            // title screen.
            UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE,
                NotCharacter,
                null,
                0,
                13000103,
                string.Empty,
                string.Empty);
        }

        // Reached for every outcome of this callback, so the panel is shown even when its content
        // was not filled.
        GetComponent<UIPanel>().alpha = 1;
    }

    /// <summary>
    /// Popup callback for the no-user case; it hands control to UIStateManager's title action.
    /// </summary>
    void NotCharacter(GameObject go)
    {
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_TITLE);
    }

    /// <summary>
    /// Computes current / max as (1 / max) * current: 2 of 4 gives 0.25 * 2 = 0.5. A max of 0 makes
    /// the float ratio infinite rather than throwing.
    /// </summary>
    void SetProgressBar(UISprite foreGround, int archiveCurrentCount, int archiveMaxCount)
    {
        float maxCount = archiveMaxCount;
        float ratio = 1f / maxCount;
        float currentRatio = (ratio * archiveCurrentCount);
        foreGround.fillAmount = currentRatio;
    }

    /// <summary>
    /// True only when hour, minute and second are all zero; remainDay is not part of the test.
    /// </summary>
    bool IsRemainderTimeState()
    {
        if(remainSecond == 0 && remainMinute == 0 && remainHour == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stops the matching repeating timer and shows a single-button popup built from text ids, with
    /// the mode name filled into a shared format; any other mode does nothing.
    /// </summary>
    void TimerExit(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Guerrilla:
                CancelInvoke("RemainderTimer");
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE,
                                                                    MoveLobby,
                                                                    null,
                                                                    string.Empty,
                                                                    string.Format(UnitySingleton<DataManager>.instance.GetText(13001559), 
                                                                    UnitySingleton<DataManager>.instance.GetText(13001531)),
                                                                    string.Empty,
                                                                    string.Empty);
                break;
            case GameMode.Boss:
                CancelInvoke("BossDungeonTimer");
                UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE,
                                                                    MoveLobby,
                                                                    null,
                                                                    string.Empty,
                                                                    string.Format(UnitySingleton<DataManager>.instance.GetText(13001559),
                                                                    UnitySingleton<DataManager>.instance.GetText(13001530)),
                                                                    string.Empty,
                                                                    string.Empty);
                break;
        }
    }

    /// <summary>
    /// Popup callback that sends UIStateManager a back action.
    /// </summary>
    void MoveLobby(GameObject go)
    {
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_BACK);
    }

    /// <summary>
    /// Counts down by borrowing: a zero second borrows from minutes and a zero minute from hours,
    /// so 1:00:00 becomes 0:59:59. At 0:00:00 the label is set to zeros and TimerExit runs, with
    /// the early return keeping that label.
    /// </summary>
    void RemainderTimer()
    {
        if (remainSecond == 0)
        {
            if (remainMinute == 0)
            {
                if (remainHour == 0)
                {
                    stageReminderTimeLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001528), 
                                                                0, 
                                                                0, 
                                                                0);

                    TimerExit(GameMode.Guerrilla);
                    return;
                }

                // Borrowing an hour refills minutes and seconds to 59.
                remainHour -= minusSecondValue;
                remainMinute = 59;
                remainSecond = 59;
            }
            else 
            {
                remainMinute -= minusSecondValue;
                remainSecond = 59;
            }
        }
        else
        {
            remainSecond -= minusSecondValue;
        }

        stageReminderTimeLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001528), remainHour, remainMinute, remainSecond);
    }

    /// <summary>
    /// Same borrowing as RemainderTimer with days added above hours: 1 d 0:00:00 becomes 0 d
    /// 23:59:59. The return after a day borrow skips this tick's label update, so the new value
    /// first shows on the next tick.
    /// </summary>
    void BossDungeonTimer()
    {
        if (remainSecond == 0)
        {
            if (remainMinute == 0)
            {
                if (remainHour == 0)
                {
                    // At zero days, hours, minutes and seconds the label shows all zeros and
                    // TimerExit stops this timer.
                    if (remainDay == 0)
                    {
                        stageReminderTimeLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001558),
                                                                    0,
                                                                    0,
                                                                    0,
                                                                    0);

                        TimerExit(GameMode.Boss);
                    }
                    else
                    {
                        remainDay -= minusSecondValue;
                        remainHour = 23;
                        remainMinute = 59;
                        remainSecond = 59;
                    }

                    return;
                }

                remainHour -= minusSecondValue;
                remainMinute = 59;
                remainSecond = 59;
            }
            else
            {
                remainMinute -= minusSecondValue;
                remainSecond = 59;
            }
        }
        else
        {
            remainSecond -= minusSecondValue;
        }

        // The day-less format is used once remainDay reaches zero, the same one the Guerrilla
        // timer uses; otherwise the format with days.
        if (remainDay == 0)
        {
            stageReminderTimeLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001528), remainHour, remainMinute, remainSecond);
        }
        else
        {
            stageReminderTimeLabel.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001558), remainDay, remainHour, remainMinute, remainSecond);
        }
    }

    /// <summary>
    /// Finds the button by name, turns its background on and every other one off, then stores the
    /// chosen stage and its StageID in DataManager for the active mode and sends the stage's
    /// details to the shared display panel. Buttons with the same name would all be treated as
    /// chosen.
    /// </summary>
    void SelectedStageButton(GameObject go)
    {
        // This local hides the stageInfo field, and it starts as a non-null value until the mode's
        // lookup replaces it; with a mode other than Guerrilla or Boss it stays that default.
        StageInfo? stageInfo = new StageInfo();

        for (int i = 0; i < selectButtons.Length; ++i)
        {
            if (selectButtons[i].name == go.name)
            {
                selectButtonBGs[i].spriteName = "list_on";

                string displayStageName = string.Empty;
                switch(currentGameMode)
                {
                    case GameMode.Guerrilla:
                        // The stage number is the 1-based button position, and the display name
                        // reads as stage text, then chapter-stage, such as "<text> 3-2".
                        UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage = i + 1;
                        stageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(chapter, UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage);
                        UnitySingleton<DataManager>.instance.GETGuerillaDungeonStageIndex = (int)stageInfo.Value.StageID;

                        displayStageName = string.Format("{0} {1}-{2}", 
                                                        stageInfo.Value.stageText, 
                                                        UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, 
                                                        UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage);
                        break;
                    case GameMode.Boss:
                        UnitySingleton<DataManager>.instance.GETBossDungeonStage = i + 1;
                        stageInfo = UnitySingleton<DataManager>.instance.GetStageInfo(chapter, UnitySingleton<DataManager>.instance.GETBossDungeonStage);
                        UnitySingleton<DataManager>.instance.GETBossDungeonStageIndex = (int)stageInfo.Value.StageID;

                        displayStageName = string.Format("{0} {1}-{2}",
                                                        stageInfo.Value.stageText,
                                                        UnitySingleton<DataManager>.instance.GETBossDungeonChapter,
                                                        UnitySingleton<DataManager>.instance.GETBossDungeonStage);
                        break;
                }
                
                if(stageInfo.HasValue)
                {
                    var sliderClearValue = string.Format(UnitySingleton<DataManager>.instance.GetText(13001557), stageInfo.Value.PlayLevel);
                    var sliderManduValue = stageInfo.Value.Mandu.ToString();

                    // Four icons in order: the clear reward, then three random rewards; an item
                    // with an empty icon name shows "icon_emptyslot".
                    string[] displayReward =
                    {
                        Singleton<NGUIHelper>.instance.GetItemIconName(stageInfo.Value.ClearRewardID) != string.Empty ? Singleton<NGUIHelper>.instance.GetItemIconName(stageInfo.Value.ClearRewardID) : "icon_emptyslot",
                        Singleton<NGUIHelper>.instance.GetItemIconName(stageInfo.Value.randReward1) != string.Empty ? Singleton<NGUIHelper>.instance.GetItemIconName(stageInfo.Value.randReward1) : "icon_emptyslot",
                        Singleton<NGUIHelper>.instance.GetItemIconName(stageInfo.Value.randReward2) != string.Empty ? Singleton<NGUIHelper>.instance.GetItemIconName(stageInfo.Value.randReward2) : "icon_emptyslot",
                        Singleton<NGUIHelper>.instance.GetItemIconName(stageInfo.Value.randReward3) != string.Empty ? Singleton<NGUIHelper>.instance.GetItemIconName(stageInfo.Value.randReward3) : "icon_emptyslot",
                    };

                    Singleton<LobbyController>.instance.GETStageSelectPanel.GETStageSelectDisplayPanel.SetStageInfo(new StageSelectDisplayStageInfo(displayStageName, sliderClearValue, sliderManduValue, displayReward));
                    // The boss reward slot is hidden and set to the empty icon for both event
                    // modes.
                    Singleton<LobbyController>.instance.GETStageSelectPanel.GETStageSelectDisplayPanel.SetBossReward(false, "icon_emptyslot");
                }
                else
                {
                    Debug.LogError("stageInfo is not add value");
                }
            }
            else
            {
                selectButtonBGs[i].spriteName = "list_off";
            }
        }
    }

    /// <summary>
    /// Acts only when the TutorialAllClear value is 1. Regaining focus reruns the refresh, which
    /// rebuilds the countdown from server time; losing focus stops both timers, so time spent away
    /// is not counted by the local countdown.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        var tutorialState = CustomPlayerPrefs.GetIntData(TutorialKey.TutorialAllClear);

        if (tutorialState == 1)
        {
            if (isFocus)
            {
                Singleton<NetworkTableController>.instance.UserChargeCoin(GoodsFlushComplete);
            }
            else
            {
                CancelInvoke("RemainderTimer");
                CancelInvoke("BossDungeonTimer");
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
