using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Infinity mode and the event (guerrilla and boss) dungeons, from stage select as a post-tutorial player.
public class EventDungeonTests
{
    [Fact]
    public void InfinityPanelShowsTheRankingsAndStartSendsTheDifficulty()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p => p.events.infinity_best["0"] = 1200);
            GameServer.Player rival = new GameServer.Player { user_idx = "77", nick_name = "Rival" };
            rival.events.infinity_best["0"] = 3400;
            Play.Server.Record.players.Add(rival);

            // The infinity icon reads today's map from the CDN, then opens the boosters and the ranking (all players, normal).
            Play.Tap("stageSelectInfinityButton");
            Play.Until(() => Play.Logged("infinity_stage_ranking", "\"flag\":\"0\"", "RET_OK"), 5f, "infinity ranking");
            Play.Until(() => Play.Shows("rankPanelGrid/1"), 3f, "ranking rows");
            Assert.Equal(new[] { "Hero", "1200", "Rival", "3400" }, new[] { Play.Label("rankPanelGrid/0/nickNameLabel"), Play.Label("rankPanelGrid/0/scoreLabel"),
                Play.Label("rankPanelGrid/1/nickNameLabel"), Play.Label("rankPanelGrid/1/scoreLabel") });

            // The friends tab asks again and shows only the player (the rival is no friend).
            Play.Tap("FriendRankButton/Gray");
            Play.Until(() => !Play.Shows("rankPanelGrid/1"), 3f, "friend ranking");
            Assert.Equal("Hero", Play.Label("rankPanelGrid/0/nickNameLabel"));

            // Hard, then Start: infinity_stage_start carries the difficulty, three mandu are paid and the infinity state begins.
            Play.Tap("rankingDifficultyRight");
            Assert.Equal("Hard", Play.Label("rankingDifficultyState"));
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_INFINITY, 5f, "infinity state");
            Assert.True(Play.Logged("infinity_stage_start", "\"flag\":\"1\"", "RET_OK"));
            Assert.Equal(3, player.coin);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void BossDungeonOpenInItsWindowShowsTheDailyCountsAndStartsItsStage()
    {
        string prefs = Play.Start();
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Play.Server.Record.dungeons.boss.Add(GameServer.Server.Strings("dungeon_chapter", "10000", "start_time", now - 3600, "end_time", now + 2 * 86400));
        try
        {
            // Five boss clears of stage 1 today: its first milestone box is open.
            string today = GameServer.Server.ServerTime().ToString("yyyy-MM-dd");
            GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p => { p.events.count_day = today; p.events.counts["boss/1"] = 5; });

            // The window is open: the boss icon takes taps, and its panel lists the chapter's stages with today's clears.
            Play.Tap("stageSelectBossButton", 5f);
            Play.Until(() => Play.Logged("stage_boss_count", "RET_OK"), 5f, "boss count");
            Play.Until(() => Play.Label("Stage2/StageText") == "Boss 2", 5f, "event panel");
            Assert.Equal("result_nomalbox_open", EngineHost.FindActive("Stage1/RewardBoxes/RewardBox1").GetComponent<UISprite>().spriteName);
            Assert.Equal("result_nomalbox_close", EngineHost.FindActive("Stage2/RewardBoxes/RewardBox1").GetComponent<UISprite>().spriteName);

            // Stage 2, then Start: stage_boss_start with its stage id, its two mandu paid, and the boss state begins.
            Play.Tap("Stage2");
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_BOSS, 5f, "boss state");
            Assert.True(Play.Logged("stage_boss_start", "\"stage_idx\":\"20000002\"", "RET_OK"));
            Assert.Equal(4, player.coin);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Boss stage 1 (a flat field; the boss fields are stage 1-1's): at the field's end the boss dungeon's boss (DTank) comes in and
    // fights; one attack as it comes near kills it, stage_boss_end (flag 1) is sent and today's clears of boss stage 1 go up by one.
    [Fact]
    public void ABossDungeonRunMeetsDTankAndItsKillCountsTodaysClear()
    {
        string prefs = Play.Start();
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Play.Server.Record.dungeons.boss.Add(GameServer.Server.Strings("dungeon_chapter", "10000", "start_time", now - 3600, "end_time", now + 2 * 86400));
        try
        {
            GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p => { });
            Play.Tap("stageSelectBossButton", 5f);
            Play.Until(() => Play.Label("Stage1/StageText") == "Boss 1", 5f, "event panel");
            Play.Tap("Stage1");
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_BOSS, 5f, "boss state");
            KillTheBoss("DTank");
            Play.Until(() => Play.Logged("stage_boss_end", "\"flag\":\"1\"", "RET_OK"), 30f, "stage_boss_end");
            Assert.Equal(1, player.events.counts["boss/1"]);
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT && Play.Shows("UIGameResultPanel"), 10f, "result panel");
            Play.MainToLobby();
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Guerrilla stage 1 (chapter 1000, open all day), cleared 4 times today: at the field's end its boss (HwaUng) comes in and fights;
    // one attack as it dashes near kills it, stage_day_end (flag 1) counts the 5th clear, and its milestone box
    // (Table_EventDungeonReward: 1000 gold) is paid and shown on the result.
    [Fact]
    public void AGuerrillaRunMeetsHwaUngAndItsFifthClearOpensTheFirstBox()
    {
        string prefs = Play.Start();
        // The game reads midnight as hour 24 and no window may end past 24, so the clock leaves that hour.
        if (GameServer.Server.ServerTime().Hour == 0)
            GameServer.Server.ClockShift = 3600;
        Play.Server.Record.dungeons.day.Add(GameServer.Server.Strings("dungeon_chapter", "1000", "start_time", 1, "end_time", 24));
        try
        {
            GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p =>
            {
                p.events.count_day = GameServer.Server.ServerTime().ToString("yyyy-MM-dd");
                p.events.counts["day/1"] = 4;
            });
            int money = player.money;
            Play.Tap("stageSelectGuerrillaButton", 5f);
            Play.Until(() => Play.Logged("stage_day_count", "RET_OK") && Play.Label("Stage1/StageText") == "Guerrilla 1", 5f, "event panel");
            Play.Tap("Stage1");
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_GUERRILLA, 5f, "guerrilla state");
            Assert.True(Play.Logged("stage_day_start", "\"stage_idx\":\"19000001\"", "RET_OK"));
            KillTheBoss("HwaUng");
            Play.Until(() => Play.Logged("stage_day_end", "\"flag\":\"1\"", "RET_OK"), 30f, "stage_day_end");
            Assert.Equal(5, player.events.counts["day/1"]);
            Assert.Equal(money + 1000, player.money);
            Play.Until(() => Play.Label("eventDungeonResultEventPanel/itemCountLabel") == "1000", 20f, "the box");
            Play.MainToLobby();
        }
        finally
        {
            GameServer.Server.ClockShift = 0;
            Play.End(prefs);
        }
    }

    // An event dungeon's boss (no dialogs there): summoned at the field's end, killed once the fight begins (by one attack near
    // it, or by the boss's own kill step).
    static void KillTheBoss(string name, Action<BossBehavior> kill = null)
    {
        InGamePlayManager game = UnitySingleton<InGamePlayManager>.instance;
        Play.Until(() => game.GETBossBehavior != null, 60f, name + " summoned");
        BossBehavior boss = game.GETBossBehavior;
        Assert.Equal(name, boss.name);
        Play.Until(() => game.GETIsBossGameStart, 30f, "the fight");
        (kill ?? BossTests.KillWhenNear)(boss);
        Play.Until(() => boss.DieConfirm(), 1f, name + " dead");
    }

    // Guerrilla chapters 1001 and 1002, open for the server's 12 and 13 o'clock: at 12 stage 1 of the first meets YuPo, at 13
    // the second's meets the mandu king; each is killed, the clear is sent (stage_day_end, flag 1) and Main leads back.
    [Fact]
    public void TheGuerrillaBossesAreMetAndKilledInTheirDungeons()
    {
        string prefs = Play.Start();
        GameServer.Server.ClockShift = 12 * 3600 + 60 - (long)GameServer.Server.ServerTime().TimeOfDay.TotalSeconds;
        Play.Server.Record.dungeons.day.Add(GameServer.Server.Strings("dungeon_chapter", "1001", "start_time", 12, "end_time", 13));
        Play.Server.Record.dungeons.day.Add(GameServer.Server.Strings("dungeon_chapter", "1002", "start_time", 13, "end_time", 14));
        try
        {
            GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p => { });
            var bosses = new (string stage, string boss, Action<BossBehavior> kill)[] { ("19000011", "YuPo", BossTests.KillAfterHold), ("19000021", "ManduKing", KillAfterLanding) };
            for (int i = 0; i < bosses.Length; i++)
            {
                Play.Tap("stageSelectGuerrillaButton", 5f);
                Play.Until(() => Play.Label("Stage1/StageText") == "Guerrilla 1", 5f, "event panel");
                Play.Tap("Stage1");
                Play.Tap("stageSelectStartButton");
                Play.Until(() => Play.Logged("stage_day_start", "\"stage_idx\":\"" + bosses[i].stage + "\"", "RET_OK"), 5f, "stage_day_start");
                KillTheBoss(bosses[i].boss, bosses[i].kill);
                Play.Until(() => player.events.counts.GetValueOrDefault("day/1") == i + 1, 20f, "stage_day_end");
                Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 20f, bosses[i].boss + "'s result");
                Play.MainToLobby();
                StageTests.LobbyToStageSelect();
                GameServer.Server.ClockShift += 3600;
            }
        }
        finally
        {
            GameServer.Server.ClockShift = 0;
            Play.End(prefs);
        }
    }

    // Kills the mandu king where its leap (the dash that comes near) has landed it, as it goes back.
    static void KillAfterLanding(BossBehavior boss)
    {
        Play.Until(() => boss.GETCurrentState == LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_END && boss.transform.position.y < 0.1f, 40f, "the landing");
        Play.Until(() => boss.GETCurrentState == LANVAREX.CharacterState.STATE_BOSS_REVERT, 2f, "going back");
        Play.Hold("attackButton");
    }

    [Fact]
    public void AnEventDungeonOutsideItsWindowIsGreyAndRefused()
    {
        string prefs = Play.Start();
        try
        {
            StageTests.ReturningUserToStageSelect(ref prefs, p => { });
            Play.Until(() => Play.Logged("user_charge_coin"), 5f, "goods");
            EngineHost.Run(0.5f);
            Assert.False(Play.Takes("stageSelectBossButton"));
            Assert.False(Play.Takes("stageSelectGuerrillaButton"));
        }
        finally
        {
            Play.End(prefs);
        }
    }
}
