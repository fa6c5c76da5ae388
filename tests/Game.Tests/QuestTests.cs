using System;
using LANVAREX;
using UnityEngine;
using Xunit;

// Achievement quests, daily quests, attendance and the mailbox, through taps as a player past the tutorial makes them.
public class QuestTests
{
    static string ToLobby(string nick)
    {
        string prefs = Play.Start();
        CustomPlayerPrefs.SetIntData(TutorialKey.TutorialAllClear, 1);
        Play.NewUserToLobby(nick);
        return prefs;
    }

    // What GlobalQuestBase.QuestClearConfirm writes when a won run completed the current quest: the
    // quest waits for its prize and the next waiting one becomes current.
    static void RunCompleted(int questId)
    {
        CustomPlayerPrefs.DeleteRegistKey(DataKey.QuestCurrentID);
        CustomPlayerPrefs.SetIntData(string.Format(DataKey.QuestCompleteObtainedItem, questId), questId);
        CustomPlayerPrefs.SetBool(DataKey.QuestNew, true);
        CustomPlayerPrefs.DeleteRegistKey(string.Format(DataKey.QuestWaitID, questId + 1));
        CustomPlayerPrefs.SetIntData(DataKey.QuestCurrentID, questId + 1);
    }

    static void ShowsBars(params string[] bars)
    {
        Play.Until(() => Bar(bars.Length - 1) != null, 5f, "the quest bars");
        for (int i = 0; i < bars.Length; i++)
            foreach (string part in bars[i].Split('|'))
                Assert.Contains(part, Bar(i));
    }

    // The board after a run completed quest 24000001: current, claimable and waiting bars; Get reward sends quest_prize, the
    // Cloth lands in the bag and the bar turns done. After a run completed 24000002 and a new start (the server's
    // user_end_quest), the board shows all four states.
    [Fact]
    public void QuestBoardShowsEachStateAndClaimsAPrize()
    {
        string prefs = ToLobby("Quin");
        try
        {
            RunCompleted(24000001);
            Play.Tap("qeustButton");
            ShowsBars("In progress|Hit monsters with double-jump", "Cleared!|Hit monsters with jump|Get reward", "Waiting|Land full charge",
                "Waiting|Use skills", "Waiting|Use skill cards");

            Play.Tap("UIQuestPanel/table/1/QuestRewardState");
            // UIQuestPanel.ExternalTableReset names it after the last bar ("8") plus its counter (2), so the grid sorts it last.
            Play.Until(() => Bar(1) == null && Bar(10) != null, 5f, "the claimed bar moved to the end");
            Assert.Contains("Done|Hit monsters with jump", Bar(10));
            Assert.Contains("Received", Bar(10));
            Assert.Equal(3, UnitySingleton<NetworkTableHelper>.instance.GetInventoryItemNumber("7400001"));
            Assert.Contains(Play.Player("Quin").quests.user_end_quest, q => q["quest_id"] == "24000001");

            RunCompleted(24000002);
            Play.Restart(prefs);
            Play.LoginToLobby();
            Play.Tap("qeustButton");
            ShowsBars("In progress|Land full charge", "Cleared!|double-jump", "Waiting|Use skills", "Waiting|Use skill cards",
                "Waiting|Break barrels", "Waiting|Blow up bomb barrels", "Waiting|Break more barrels", "Waiting|Blow up more bomb barrels",
                "Done|Hit monsters with jump|Received");
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Two quests completed and not yet claimed when the game starts again: the title's check of the waiting quests closes both,
    // so neither becomes current again and the one after them is.
    [Fact]
    public void TwoUnclaimedQuestsStayClearedAfterARestart()
    {
        string prefs = ToLobby("Quin");
        try
        {
            RunCompleted(24000001);
            RunCompleted(24000002);
            Play.Restart(prefs);
            Play.LoginToLobby();
            Play.Tap("qeustButton");
            ShowsBars("In progress|Land full charge", "Cleared!|Hit monsters with jump", "Cleared!|double-jump");
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // With no banners on the server (the record's default) the banner panel takes itself away; Quest still opens the board and
    // the goods bar's Back closes it to the lobby.
    [Fact]
    public void QuestBoardClosesToTheLobbyWithNoBanners()
    {
        string prefs = ToLobby("Quin");
        try
        {
            Play.Tap("qeustButton");
            Play.Tap("UIGoodsPanel/revertButton");
            Play.Until(() => Play.Takes("qeustButton") && !Play.Shows("UIQuestPanel"), 5f, "the lobby");
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The device counts today's quest itself: here a run of stage 1-1 whose attack kills the bandit (NPCBehavior's
    // QuestStateCheck). Back in the lobby the daily quest panel shows it done; Get sends user_day_quest_clear, the reward box
    // opens, the gold shows in the goods bar and, once the box closes, the next quest and the first star show.
    [Fact]
    public void DailyQuestCountedInARunGivesItsReward()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player p = StageTests.ReturningUserToStageSelect(ref prefs, x => { });
            TodayQuestsAre(25000004, 25000008, 25000009);
            Play.Tap("stageSelectStartButton");
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "main game");
            RunTests.JumpThePit();
            Transform player = EngineHost.FindActive("PCGroup/Joun").transform;
            Play.Until(() => Play.Shows("Bandit") && EngineHost.FindActive("Bandit").transform.position.x - player.position.x < 2.5f, 20f, "the bandit near");
            Play.Hold("attackButton");
            Play.Until(() => Play.Takes("resultMainMoveButton"), 60f, "result");
            Play.Tap("resultMainMoveButton");
            Play.ToLobby(30f);

            Play.Says("Defeat monsters 1/1");
            int money = p.money;
            Play.Tap("UITodayQuestPanel/getButton");
            Play.Until(() => Play.Shows("UITodayQuestPanel/rewardBoxRoot"), 5f, "the reward box");
            Assert.Equal(money + 500, p.money);
            Play.Until(() => EngineHost.Screen().Contains("money [label \"" + p.money.ToString("#,##0") + "\"]"), 5f, "the reward in the goods bar");
            Assert.Single(p.quests.day_quest);
            Play.Until(() => !Play.Shows("UITodayQuestPanel/rewardBoxRoot"), 5f, "the reward box closing");
            Assert.True(Play.Shows("UITodayQuestPanel/Star1"));
            Play.Says("Upgrade weapons 0/1");
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Today's quests (each of goal 1) as the device's pick (DataManager.CreateTodayQuest) writes them, in place of its random
    // three; the first is played, as UITodayQuestPanel.TodayQuestConfirm sets it.
    static void TodayQuestsAre(params int[] ids)
    {
        foreach (TodayQuestInfo q in UnitySingleton<DataManager>.instance.GetTodayQuests())
            CustomPlayerPrefs.DeleteRegistKey(string.Format(TodayQuestKey.todayQuestID, q.questID));
        foreach (int id in ids)
        {
            CustomPlayerPrefs.SetIntData(string.Format(TodayQuestKey.todayQuestID, id), id);
            CustomPlayerPrefs.SetIntData(string.Format(TodayQuestKey.todayQuestMaxArchive, id), 1);
        }
        CustomPlayerPrefs.SetIntData(TodayQuestKey.todayPlayingQuestID, ids[0]);
    }

    // The first login of a day counts attendance: the calendar shows the half month's fifteen rewards from user_login, the days
    // before today checked and today's check filling in, during which the backdrop does not close it; the reward is mailed.
    // Here the record says four days were counted up to yesterday (a first day of a half month starts again at one).
    [Fact]
    public void AttendanceCalendarChecksToday()
    {
        string prefs = ToLobby("Ada");
        try
        {
            DateTime today = GameServer.Server.ServerTime().Date, yesterday = today.AddDays(-1);
            int day = yesterday.Month == today.Month && (yesterday.Day > 15) == (today.Day > 15) ? 5 : 1;
            GameServer.Player p = Play.Player("Ada");
            p.quests.day_count = 4;
            p.quests.attend_day = yesterday.ToString("yyyy-MM-dd");
            Play.Restart(prefs);
            Play.LoginToLobby();

            Play.Until(() => Play.Shows("UIAttendancePanel/days/day15/Amount"), 10f, "the calendar");
            Assert.Contains(string.Format("Attendance {0}/{1} - {0}/", today.Month, today.Day > 15 ? 16 : 1), EngineHost.Screen());
            Assert.Equal("Jewel", EngineHost.FindActive("UIAttendancePanel/days/day15").GetComponent<UISprite>().spriteName);
            Assert.Equal("30", Play.Label("UIAttendancePanel/days/day15/Amount"));
            for (int i = 1; i < day; i++)
                Assert.True(Play.Shows("UIAttendancePanel/days/day" + i + "/attendanceRewardCheck"));
            Assert.False(Play.Shows("UIAttendancePanel/days/day" + day + "/attendanceRewardCheck"));
            Play.Tap("UIAttendancePanel/BlurTexture(Clone)");
            Assert.True(Play.Shows("UIAttendancePanel"));

            Play.Until(() => Play.Shows("UIAttendancePanel/days/day" + day + "/attendanceRewardCheck"), 3f, "today's check");
            UISprite check = EngineHost.FindActive("UIAttendancePanel/days/day" + day + "/attendanceRewardCheck").GetComponent<UISprite>();
            Play.Until(() => check.fillAmount >= 1f, 2f, "today's check filled");
            Assert.False(Play.Shows("UIAttendancePanel/days/day" + (day + 1) + "/attendanceRewardCheck"));
            Assert.Contains(p.quests.msg_list, m => m["subject"] == "Attendance day " + day);
            Assert.Equal(day, p.quests.day_count);

            EngineHost.Run(0.2f);
            Play.Tap("UIAttendancePanel/BlurTexture(Clone)");
            Assert.False(Play.Shows("UIAttendancePanel"));
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The mail a new player gets (gold and a stuff ticket, the welcome gift) and the first day's attendance gold: one Get
    // (user_msg_get with one index), the ticket opening as a draw (user_msg_booster, the gacha result box), Get all for the rest;
    // the gold shows in the goods bar, and the empty mailbox then takes the game's own popup, as does Get all on it.
    [Fact]
    public void MailboxGetsOneOpensATicketAndGetsAll()
    {
        string prefs = ToLobby("Mo");
        try
        {
            GameServer.Player p = Play.Player("Mo");
            Play.Until(() => Play.Shows("UIAttendancePanel"), 10f, "the attendance popup");
            EngineHost.Run(3f);
            Play.Tap("UIAttendancePanel/BlurTexture(Clone)");
            Play.Tap("messageButton");
            Play.Says("Attendance day 1");
            Assert.Equal("A_Ticket_N", EngineHost.FindActive("PostBoxItem1/itemIcon").GetComponent<UISprite>().spriteName);

            Play.Tap("PostBoxItem2/rewardGet");
            Play.Until(() => !Play.Shows("PostBoxItem2"), 5f, "the row taken");
            Assert.Equal(1000, p.money);
            Play.Says("1,000");

            int bag = p.user_inven_list.Count;
            Play.Tap("PostBoxItem1/rewardGet");
            Play.Until(() => Play.Shows("UIEquipItemPickResultPanel"), 5f, "the gacha result");
            Assert.Equal(bag + 1, p.user_inven_list.Count);
            Play.Until(() => Play.Shows("UIEquipItemPickInfoPanel"), 8f, "the drawn stuff");
            string item = p.user_inven_list[bag]["item_id"];
            Assert.Equal(item, UnitySingleton<NetworkTableHelper>.instance.GetBoosterLog().item_id);
            Play.Tap("UIEquipItemPickInfoPanel/closeButton");

            Play.Tap("allRewardGetButton");
            Play.Until(() => Play.Shows("UIPopUpPanel"), 5f, "the empty mailbox popup");
            Assert.Contains("There is nothing to receive", EngineHost.Screen());
            Assert.Equal(4000, p.money);
            Play.Says("4,000");
            Assert.Empty(p.quests.msg_list);
            Assert.False(Play.Shows("PostBoxItem0"));

            // The failed list leaves the game's own copy of the taken mail, so Get all asks again and the server takes none.
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Tap("allRewardGetButton");
            Play.Until(() => Play.Shows("UIPopUpPanel"), 2f, "the popup again");
            Assert.Contains("There is nothing to receive", EngineHost.Screen());
            Assert.Equal(4000, p.money);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    static string Bar(int index)
    {
        GameObject bar = EngineHost.FindActive("UIQuestPanel/table/" + index);
        if (bar == null)
            return null;
        string text = "";
        foreach (UILabel label in bar.GetComponentsInChildren<UILabel>())
            text += label.text + "|";
        return text;
    }
}
