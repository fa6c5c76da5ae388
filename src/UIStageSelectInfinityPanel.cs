/*
 * Shows the weekly infinity stage ranking with All and Friend tabs, an Easy/Hard switch and a
 * countdown to the weekly reset. OnEnable restores the stored difficulty, wires the buttons and
 * runs a command. That command's callback starts a one-second timer and loads the All tab. Each
 * tab or difficulty change goes through SetRankingShow, which hides the pooled rows and requests
 * the ranking; RankingCallBack then fills rows for whichever tab is current when the reply
 * arrives. rankButtonState, infinityCurrentIndex and rankDifficultyState hold the current
 * selection, and the click handlers keep all three in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStageSelectInfinityPanel : UIPanelBase
{
    /// <summary>
    /// Which ranking tab is selected. NONE is only the starting value, since OnEnable sets ALL and
    /// ButtonOn switches between ALL and FRIEND.
    /// </summary>
    private enum RankingButtonType
    {
        ALL = 0,
        FRIEND = 1,
        NONE,
    };

    // Base Game
    private const int baseGameRankingMax = 51;

    public UILabel rankName;
    public UIScrollView rankPanelScrollView;
    public UIGrid rankPanelGrid;

    /// <summary>
    /// Index 0 belongs to the All tab and index 1 to the Friend tab, here and in selectRankLabel.
    /// ButtonOn shows the red sprite for the selected tab and the gray one for the other. The click
    /// listeners sit on the gray sprites, so only the unselected tab can be clicked.
    /// </summary>
    public UISprite[] selectRankGraySprites;
    public UISprite[] selectRankRedSprites;

    public UILabel[] selectRankLabel;

    public UILabel nextRankRemainderTime;

    public GameObject rankingDifficultyLeft;
    public GameObject rankingDifficultyRight;
    public UILabel rankingDifficultyState;

    /// <summary>
    /// Read by the arrow handlers and by RankingCallBack to pick between the ALL and FRIEND
    /// variants and row layouts.
    /// </summary>
    private RankingButtonType rankButtonState = RankingButtonType.NONE;
    /// <summary>
    /// Combines tab and difficulty (ALL_NORMAL, ALL_HARD, FRIEND_NORMAL, FRIEND_HARD) and is handed
    /// to each row's SetRankReward.
    /// </summary>
    private LANVAREX.RankingDifficulty rankDifficultyState = LANVAREX.RankingDifficulty.NONE;
    private string rankPanelPath = string.Format("{0}StageSelect_RankBar", LANVAREX.NGUIResourcesPath.NGUIStageSelectItemPath);
    /// <summary>
    /// Row pool filled on the first SetRankingShow call and reused afterwards; it holds
    /// baseGameRankingMax rows, and every fill loop indexes into it.
    /// </summary>
    private List<StageSelectRankController> rankingSlotItemList = new List<StageSelectRankController>();

    /// <summary>
    /// 0 for Easy and 1 for Hard. The arrow handlers keep it in that range and copy it to
    /// DataManager, so the choice is restored by the next OnEnable.
    /// </summary>
    private int infinityCurrentIndex = 0;

    /// <summary>
    /// Countdown to the weekly reset, set by NextRankRemainderInit and lowered by one second per
    /// tick in NextRankRemainderTimer.
    /// </summary>
    private int day = 0;
    private int hour = 0;
    private int minute = 0;
    private int second = 0;
    private int minusValue = 1;

    protected override void PopupClose(GameObject go)
    {
    }

    /// <summary>
    /// Runs each time the panel is shown: restores the difficulty from DataManager, resets the tab
    /// to All and registers the click handlers.
    /// </summary>
    private void OnEnable()
    {               
        transform.FindChild("InfinityDifficultySelector").gameObject.SetActive(true);

        infinityCurrentIndex = UnitySingleton<DataManager>.instance.GETInfinityDifficulty;

        rankButtonState = RankingButtonType.ALL;

        // 0 : 이지, 1 : 하드
        if (UnitySingleton<DataManager>.instance.GETInfinityDifficulty == 0)
        {
            rankDifficultyState = LANVAREX.RankingDifficulty.ALL_NORMAL;
            rankingDifficultyState.text = "Easy";
            // Easy pairs with SetGamePlayMandu(2) and Hard with 3, the same values the left and
            // right arrow handlers send.
            UnitySingleton<StageSelectController>.instance.SetGamePlayMandu(2);
        }
        else
        {
            rankDifficultyState = LANVAREX.RankingDifficulty.ALL_HARD;
            rankingDifficultyState.text = "Hard";
            UnitySingleton<StageSelectController>.instance.SetGamePlayMandu(3);
        }

        rankName.text = UnitySingleton<DataManager>.instance.GetText(13000203);

        NGUIHelper.instance.UIEventListenerConfirm(rankingDifficultyLeft, RankingLeftClicked);
        NGUIHelper.instance.UIEventListenerConfirm(rankingDifficultyRight, RankingRightClicked);

        NGUIHelper.instance.UIEventListenerConfirm(selectRankGraySprites[0].gameObject, AllRankingClicked);
        NGUIHelper.instance.UIEventListenerConfirm(selectRankGraySprites[1].gameObject, FriendRankingClicked);

        // The countdown stays hidden until NextRankRemainderCallBack runs from the command below,
        // and the first ranking load also happens there rather than here.
        nextRankRemainderTime.gameObject.SetActive(false);

        // 남은시간
        CommandManager.instance.Excute(UIGoodsPanel.goodsPanelFlush, NextRankRemainderCallBack);
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Order matters here. The countdown fields are set before the label is shown. Any running
    /// timer is cancelled so a re-entered panel never ticks twice per second. Only then is the All
    /// tab loaded.
    /// </summary>
    private void NextRankRemainderCallBack()
    {
        NextRankRemainderInit();
        nextRankRemainderTime.gameObject.SetActive(true);

        if (IsInvoking("NextRankRemainderTimer"))
        {
            CancelInvoke("NextRankRemainderTimer");
        }

        // With zero delay the first tick does not wait a second, so the label starts one second
        // below the computed time; for example, 0:00:10 first shows as 0:00:09.
        InvokeRepeating("NextRankRemainderTimer", 0, 1);

        AllRankingClicked(null);
    }

    /// <summary>
    /// Works out the time left until the weekly reset from the server clock, and counts whole days
    /// up to Sunday. Example: Wednesday 22:30:15 gives day 4, hour 1, minute 29, second 45.
    /// </summary>
    private void NextRankRemainderInit()
    {
        System.DateTime serverTime = UtilManager.ReturnServerDateTime();

        // Counts the whole days left after today, with Sunday as the last day of the period (0)
        // and Monday as the first (6).
        switch (serverTime.DayOfWeek)
        {
            case System.DayOfWeek.Monday:
                day = 6;
                break;

            case System.DayOfWeek.Tuesday:
                day = 5;
                break;

            case System.DayOfWeek.Wednesday:
                day = 4;
                break;

            case System.DayOfWeek.Thursday:
                day = 3;
                break;

            case System.DayOfWeek.Friday:
                day = 2;
                break;

            case System.DayOfWeek.Saturday:
                day = 1;
                break;

            case System.DayOfWeek.Sunday:
                day = 0;
                break;
        }

        // The remaining time is worked out in seconds and then split into units.
        int remain = (day + 1) * 86400 - (serverTime.Hour * 3600 + serverTime.Minute * 60 + serverTime.Second);
        // Example: Sunday 23:59:50 gives remain 86400 - 86390 = 10, that is 0 days, 0 hours, 0
        // minutes and 10 seconds. Monday 00:00:00 gives 604800, which comes out as 7 days and
        // zeros, so day ranges from 0 to 7.
        day = remain / 86400;
        hour = remain % 86400 / 3600;
        minute = remain % 3600 / 60;
        second = remain % 60;
    }

    /// <summary>
    /// Called once a second by InvokeRepeating. Each call removes one second, borrowing from
    /// minute, hour and day in turn like a clock counting down, then rewrites the label.
    /// </summary>
    private void NextRankRemainderTimer()
    {
        if (second == 0)
        {
            if (minute == 0)
            {
                if (hour == 0)
                {
                    // When every unit is already zero the period has ended, so the count restarts
                    // at 6 days 23:59:59, one second short of a full week.
                    if (day == 0)
                    {
                        day = 6;
                        hour = 23;
                        minute = 59;
                        second = 59;
                    }
                    else
                    {
                        day -= minusValue;
                        hour = 23;
                        minute = 59;
                        second = 59;
                    }
                }
                else
                {
                    hour -= minusValue;
                    minute = 59;
                    second = 59;
                }
            }
            else
            {
                minute -= minusValue;
                second = 59;
            }
        }
        else
        {
            second -= minusValue;
        }

        // Text 13001455 is used as a format string taking day, hour, minute and second as
        // arguments 0 to 3.
        nextRankRemainderTime.text = string.Format(UnitySingleton<DataManager>.instance.GetText(13001455), day, hour, minute, second);
    }

    /// <summary>
    /// Stops ticking while hidden; the next OnEnable restarts the countdown through the callback
    /// with a fresh server time.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke("NextRankRemainderTimer");
    }

    /// <summary>
    /// Both labels are turned on first. The chosen tab then gets the red sprite and on colour, and
    /// the other gets the gray sprite and off colour. A value other than ALL or FRIEND leaves the
    /// sprites, colours and rankButtonState unchanged.
    /// </summary>
    private void ButtonOn(RankingButtonType buttonType)
    {
        selectRankLabel[0].gameObject.SetActive(true);
        selectRankLabel[1].gameObject.SetActive(true);

        switch (buttonType)
        {
            case RankingButtonType.ALL:
                selectRankGraySprites[0].gameObject.SetActive(false);
                selectRankRedSprites[0].gameObject.SetActive(true);
                selectRankLabel[0].color = CustomColor.NguiRankingLabelOn;

                selectRankGraySprites[1].gameObject.SetActive(true);
                selectRankRedSprites[1].gameObject.SetActive(false);
                selectRankLabel[1].color = CustomColor.NguiRankingLabelOff;
                rankButtonState = RankingButtonType.ALL;
                break;

            case RankingButtonType.FRIEND:
                selectRankGraySprites[1].gameObject.SetActive(false);
                selectRankRedSprites[1].gameObject.SetActive(true);
                selectRankLabel[1].color = CustomColor.NguiRankingLabelOn;

                selectRankGraySprites[0].gameObject.SetActive(true);
                selectRankRedSprites[0].gameObject.SetActive(false);
                selectRankLabel[0].color = CustomColor.NguiRankingLabelOff;
                rankButtonState = RankingButtonType.FRIEND;
                break;
        }
    }

    /// <summary>
    /// The clicked object is not read, which lets NextRankRemainderCallBack call this with null.
    /// </summary>
    public void AllRankingClicked(GameObject go)
    {
        // Switching tabs keeps the selected difficulty.
        rankDifficultyState = (infinityCurrentIndex == 0) ? LANVAREX.RankingDifficulty.ALL_NORMAL : LANVAREX.RankingDifficulty.ALL_HARD;
        ButtonOn(RankingButtonType.ALL);

        SetRankingShow();
    }

    public void FriendRankingClicked(GameObject go)
    {
        // Same as the All tab, picking the FRIEND variant of the current difficulty.
        rankDifficultyState = (infinityCurrentIndex == 0) ? LANVAREX.RankingDifficulty.FRIEND_NORMAL : LANVAREX.RankingDifficulty.FRIEND_HARD;
        ButtonOn(RankingButtonType.FRIEND);

        SetRankingShow();
    }

    /// <summary>
    /// Moves from Hard to Easy. At Easy it returns before touching any state, so nothing reloads.
    /// The tab stays as it is and only the difficulty half of rankDifficultyState changes.
    /// </summary>
    public void RankingLeftClicked(GameObject go)
    {
        if(infinityCurrentIndex == 0)
        {
            return;
        }

        infinityCurrentIndex -= 1;
        UnitySingleton<StageSelectController>.instance.SetGamePlayMandu(2);

        UnitySingleton<DataManager>.instance.GETInfinityDifficulty = infinityCurrentIndex;
        rankingDifficultyState.text = "Easy";

        switch (rankButtonState)
        {
            case RankingButtonType.ALL:
                rankDifficultyState = LANVAREX.RankingDifficulty.ALL_NORMAL;
                break;

            case RankingButtonType.FRIEND:
                rankDifficultyState = LANVAREX.RankingDifficulty.FRIEND_NORMAL;
                break;
        }

        SetRankingShow();
    }

    /// <summary>
    /// Mirror of RankingLeftClicked: moves from Easy to Hard, and at Hard returns without any
    /// change.
    /// </summary>
    public void RankingRightClicked(GameObject go)
    {
        if (infinityCurrentIndex == 1)
        {
            return;
        }

        infinityCurrentIndex += 1;
        UnitySingleton<StageSelectController>.instance.SetGamePlayMandu(3);

        UnitySingleton<DataManager>.instance.GETInfinityDifficulty = infinityCurrentIndex;
        rankingDifficultyState.text = "Hard";

        switch (rankButtonState)
        {
            case RankingButtonType.ALL:
                rankDifficultyState = LANVAREX.RankingDifficulty.ALL_HARD;
                break;

            case RankingButtonType.FRIEND:
                rankDifficultyState = LANVAREX.RankingDifficulty.FRIEND_HARD;
                break;
        }

        SetRankingShow();
    }

    /// <summary>
    /// The first call instantiates baseGameRankingMax rows under the grid, each named by its index;
    /// later calls reuse them. All rows are hidden before the request so rows from the previous
    /// selection don't linger while waiting.
    /// </summary>
    public void SetRankingShow()
    {
        if (rankingSlotItemList.Count <= 0)
        {
            for (int i = 0; i < baseGameRankingMax; ++i)
            {
                GameObject newItem = UnitySingleton<ResourceManager>.instance.LoadPrefap(rankPanelPath, rankPanelGrid.gameObject);
                newItem.name = i.ToString();
                rankingSlotItemList.Add(newItem.GetComponent<StageSelectRankController>());
            }
        }

        for (int i = 0; i < rankingSlotItemList.Count; i++)
        {
            rankingSlotItemList[i].gameObject.SetActive(false);
        }

        // Only the difficulty index is sent, so both tabs share this request and the tab decides
        // which stored result is read afterwards.
        Singleton<NetworkTableController>.instance.UserInfinityRanking(
            infinityCurrentIndex.ToString(),
            RankingCallBack);
    }

    /// <summary>
    /// The code and payload arguments are not read; the rows come from NetworkTableHelper. The tab
    /// checked is the one current when the reply arrives.
    /// </summary>
    private void RankingCallBack(string ret_code, string data)
    {
        switch (rankButtonState)
        {
            case RankingButtonType.ALL:
                InfinityRankingInfoSort();
                break;

            case RankingButtonType.FRIEND:
                InfinityFriendRankingInfoSort();
                break;
        }
    }

    /// <summary>
    /// Fills the All tab. Slot 0 always holds the player's own row, from the server or from local
    /// data. Ranked players follow from slot 1 in descending score order.
    /// </summary>
    private void InfinityRankingInfoSort()
    {
        int slotIndex = 0;

        NetworkPacketProtocol.CInfinityStageRankingInfo myRankingInfo = UnitySingleton<NetworkTableHelper>.instance.GetInfinityMyRankingInfo();
        NetworkPacketProtocol.CInfinityStageRankingScoreInfo myRankingScoreInfo = UnitySingleton<NetworkTableHelper>.instance.GetInfinityMyRankingScoreInfo();

        // 1. 나의 랭킹 정보
        string[] RankBestImageGetMonster = { "rank_1st", "rank_2nd", "rank_3rd" };
        if (myRankingInfo != null && myRankingInfo.user_idx == UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().user_idx)
        {
            // 공통
            rankingSlotItemList[slotIndex].SetSelector(true);
            // The ranking text must parse as an integer, or int.Parse throws. Ranks 1 to 3 pick a
            // medal sprite at rank - 1; for example, rank 2 gives rank_2nd. Any other rank, 0
            // included, hides the medal.
            int myRankNumber = int.Parse(myRankingInfo.ranking);
            if (myRankNumber > 0 && myRankNumber < 4)
            {
                rankingSlotItemList[slotIndex].SetUseHotRank(RankBestImageGetMonster[myRankNumber - 1], true);
            }
            else
            {
                rankingSlotItemList[slotIndex].SetUseHotRank("", false);
            }
            rankingSlotItemList[slotIndex].gameObject.SetActive(true);
            rankingSlotItemList[slotIndex].SetRankReward(rankDifficultyState, myRankingInfo.ranking);
            rankingSlotItemList[slotIndex].SetRankingInfo(myRankingInfo.ranking,
                                                            Singleton<PlayerAccountManager>.instance.SelectIDName(myRankingInfo.use_char),
                                                            myRankingInfo.nick_name,
                                                            myRankingScoreInfo.score,
                                                            false);

        }
        else
        {
            //  no data 
            rankingSlotItemList[slotIndex].SetSelector(true);
            // When no own entry matches the used character, slot 0 still shows the player. Its
            // rewards are turned off, its rank and character texts are fixed, and its nickname is
            // read from local data as Base64 of UTF-8 bytes.
            rankingSlotItemList[slotIndex].SetUseHotRank("", false);
            rankingSlotItemList[slotIndex].gameObject.SetActive(true);
            rankingSlotItemList[slotIndex].SetRankRewardAllDisable();
            
            string sub_nickname = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.nick_name)));
            rankingSlotItemList[slotIndex].SetRankingInfo("集計中",
                                                            "joun",
                                                            sub_nickname,
                                                            myRankingScoreInfo.score,
                                                            true);
        }

        // 2. 기존 랭킹 정보
        slotIndex = 1;
        // The list is reordered in place, highest score first, before the own entry is removed and
        // rows are filled.
        List<NetworkPacketProtocol.CInfinityStageRankingInfo> rankingList = UnitySingleton<NetworkTableHelper>.instance.GetInfinityRankingInfo();
        SortByInfinityStageDecending(ref rankingList);

        // 넷워크 API가 순위 보상자만 불러 오기 때문에, 
        // 클라이언트에서  리스트에 있는 나의 정보를 지워 줌
        if (myRankingInfo != null)
        {
            for (int i = 0; i < rankingList.Count; i++)
            {
                if (rankingList[i] != null)
                {
                    if (rankingList[i].user_idx == myRankingInfo.user_idx)
                    {
                        rankingList.RemoveAt(i);
                    }
                }
            }
        }

        // slotIndex advances only for non-null entries, so rows stay contiguous from slot 1. The
        // rank shown is the server rank parsed as an integer, not the list position.
        for (int i = 0; i < rankingList.Count; i++)
        {
            if (rankingList[i] != null)
            {
                int myRankNumber = int.Parse(rankingList[i].ranking);
                if (myRankNumber > 0 && myRankNumber < 4)
                {
                    rankingSlotItemList[slotIndex].SetUseHotRank(RankBestImageGetMonster[myRankNumber - 1], true);
                }
                else
                {
                    rankingSlotItemList[slotIndex].SetUseHotRank("", false);
                }

                rankingSlotItemList[slotIndex].SetSelector(false);
                rankingSlotItemList[slotIndex].SetRankReward(rankDifficultyState, rankingList[i].ranking);
                rankingSlotItemList[slotIndex].gameObject.SetActive(true);
                rankingSlotItemList[slotIndex].SetRankingInfo(myRankNumber.ToString(),
                                                                Singleton<PlayerAccountManager>.instance.SelectIDName(rankingList[i].use_char),
                                                                rankingList[i].nick_name,
                                                                rankingList[i].score,
                                                                false);
                slotIndex++;
            }
        }

        SetTableReposition();
    }

    /// <summary>
    /// Fills the Friend tab with no reserved own row: list position i goes straight to slot i, and
    /// the player's row is marked by a matching user_idx instead. A null entry leaves its slot
    /// hidden, and medals follow the server rank as on the All tab.
    /// </summary>
    private void InfinityFriendRankingInfoSort()
    {
        // 2. 기존 랭킹 정보
        List<NetworkPacketProtocol.CInfinityStageFriendRankingInfo> friendRankingList = UnitySingleton<NetworkTableHelper>.instance.GetInfinityFriendRankingInfo();
        SortByFriendInfinityStageDecending(ref friendRankingList);

        string[] RankBestImageGetMonster = { "rank_1st", "rank_2nd", "rank_3rd" };
        for (int i = 0; i < friendRankingList.Count; i++)
        {
            if (friendRankingList[i] != null)
            {
                int myRankNumber = int.Parse(friendRankingList[i].rank);
                if (myRankNumber > 0 && myRankNumber < 4)
                {
                    rankingSlotItemList[i].SetUseHotRank(RankBestImageGetMonster[myRankNumber - 1], true);
                }
                else
                {
                    rankingSlotItemList[i].SetUseHotRank("", false);
                }

                if (friendRankingList[i].user_idx == UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().user_idx) {
                    rankingSlotItemList[i].SetSelector(true);
                } else {
                    rankingSlotItemList[i].SetSelector(false);
                }

                rankingSlotItemList[i].SetRankReward(rankDifficultyState, friendRankingList[i].rank);
                rankingSlotItemList[i].gameObject.SetActive(true);
                rankingSlotItemList[i].SetRankingInfo(myRankNumber.ToString(),
                                                                Singleton<PlayerAccountManager>.instance.SelectIDName(friendRankingList[i].use_char),
                                                                friendRankingList[i].nick_name,
                                                                friendRankingList[i].score,
                                                                false);
            }
        }

        SetTableReposition();
    }

    /// <summary>
    /// Counts the active rows, then deactivates every row at or after that count; with 7 active
    /// rows, slots 7 to 50 are turned off. Drag scrolling is on only with more than 4 active rows,
    /// so 5 rows scroll and 4 stay still. The grid is then laid out again and passed to NGUIHelper
    /// with an upward offset of 3 units.
    /// </summary>
    private void SetTableReposition()
    {
        int activeSlotIndex = 0;
        for (int i = 0; i < rankingSlotItemList.Count; i++)
        {
            if (rankingSlotItemList[i].gameObject.activeSelf)
            {
                activeSlotIndex += 1;
            }
        }

        for (int i = activeSlotIndex; i < rankingSlotItemList.Count; i++)
        {
            rankingSlotItemList[i].gameObject.SetActive(false);
        }

        bool presentRankingActiveFlag = false;
        if (activeSlotIndex > 4)
        {
            presentRankingActiveFlag = true;
        }
        else
        {
            // 강제로 드래그 비활성화
            presentRankingActiveFlag = false;
        }

        for (int i = 0; i < rankingSlotItemList.Count; i++)
        {
            if (rankingSlotItemList[i] != null && rankingSlotItemList[i].gameObject != null)
            {
                rankingSlotItemList[i].GetComponent<UIDragScrollView>().enabled = presentRankingActiveFlag;
            }
        }

        rankPanelGrid.Reposition();
        NGUIHelper.SetTableReposition(false, rankPanelGrid.gameObject, Vector3.up * 3);
    }

    /// <summary>
    /// Exchange sort into descending score: for each position i, any later entry with a higher
    /// score is swapped in. Example: scores 10, 30, 20 become 30, 10, 20 after i = 0 and 30, 20, 10
    /// after i = 1. Pairs where either entry is null are skipped, and Convert.ToInt32 throws on a
    /// score that is not a whole number.
    /// </summary>
    public void SortByInfinityStageDecending(ref List<NetworkPacketProtocol.CInfinityStageRankingInfo> rankingList)
    {
        int i = 0;
        int j = 0;
        NetworkPacketProtocol.CInfinityStageRankingInfo temp = null;

        for (i = 0; i < rankingList.Count - 1; i++)
        {
            for (j = (i + 1); j < rankingList.Count; j++)
            {
                if (rankingList[i] != null && rankingList[j] != null)
                {
                    string scoreStringA = string.Empty;
                    string scoreStringB = string.Empty;

                    scoreStringA = rankingList[i].score;
                    scoreStringB = rankingList[j].score;

                    int scoreIntA = System.Convert.ToInt32(scoreStringA);
                    int scoreIntB = System.Convert.ToInt32(scoreStringB);

                    if (scoreIntA < scoreIntB)
                    {
                        temp = rankingList[i];
                        rankingList[i] = rankingList[j];
                        rankingList[j] = temp;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same exchange sort, applied to friend ranking entries.
    /// </summary>
    public void SortByFriendInfinityStageDecending(ref List<NetworkPacketProtocol.CInfinityStageFriendRankingInfo> rankingList)
    {
        int i = 0;
        int j = 0;
        NetworkPacketProtocol.CInfinityStageFriendRankingInfo temp = null;

        for (i = 0; i < rankingList.Count - 1; i++)
        {
            for (j = (i + 1); j < rankingList.Count; j++)
            {
                if (rankingList[i] != null && rankingList[j] != null)
                {
                    string scoreStringA = string.Empty;
                    string scoreStringB = string.Empty;

                    scoreStringA = rankingList[i].score;
                    scoreStringB = rankingList[j].score;

                    int scoreIntA = System.Convert.ToInt32(scoreStringA);
                    int scoreIntB = System.Convert.ToInt32(scoreStringB);

                    if (scoreIntA < scoreIntB)
                    {
                        temp = rankingList[i];
                        rankingList[i] = rankingList[j];
                        rankingList[j] = temp;
                    }
                }
            }
        }
    }

    public void HideRankingPanel()
    {
        AnimationEndSuccess();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
