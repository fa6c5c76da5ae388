using System;
using UnityEngine;
using Xunit;

// Stage 1-5 ends with the summoned boss (DTank): warning, dialogs, the fight, the clear and its result.
public class BossTests
{
    // A returning player with stage 1-5 open (stage_list) selects it and starts it.
    static GameServer.Player ToBossStage(ref string prefs)
    {
        GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p =>
        {
            p.coin = 5;
            p.stage_list.Add(GameServer.Server.Strings("user_idx", p.user_idx, "stage_idx", "18000005", "star", "0"));
        });
        StartStage(1, 5);
        return player;
    }

    // stage_end recorded the clear: the server dates the stage's entry (log_date). Its star may stay "0": a run that ends under
    // four fifths of its HP (the RemainderHP mission) and meets no other star mission clears with none.
    static bool ClearRecorded(GameServer.Player player, string stage)
    {
        return player.stage_list.Exists(e => e["stage_idx"] == stage && e.ContainsKey("log_date"));
    }

    // Taps the dialog on (a tap ends the typing, the next one goes on) until it closes.
    static void TalkThrough()
    {
        Play.Until(() => Play.Shows("UIBossDialogPanel/bossDialogBox/bossDialogText") || Play.Shows("UIBossDialogPanel/pcDialogBox/pcDialogText"), 30f, "dialog");
        Play.Until(() => { if (Play.Takes("touchBG")) EngineHost.Tap("touchBG"); return !Play.Shows("UIBossDialogPanel"); }, 20f, "dialog over");
    }

    // At the field's end the warning shows, the boss comes in and talks (Begin rows of Table_BossDialog), then fights; it comes
    // near to fire, one attack (press and release) kills it, the End dialog follows and the clear is sent (stage_end) and shown.
    [Fact]
    public void TheBossIsSummonedKilledAndTheStageCleared()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToBossStage(ref prefs);
            Play.Until(() => Play.Shows("UIWarningPanel"), 30f, "warning");
            TalkThrough();
            BossBehavior boss = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior;
            Assert.Equal("DTank", boss.name);
            Play.Until(() => boss.GETCurrentState == LANVAREX.CharacterState.STATE_DTANK_ATTACKREADY, 20f, "the boss comes near");
            Play.Hold("attackButton");
            Play.Until(() => boss.DieConfirm(), 1f, "the boss dead");
            TalkThrough();
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 20f, "result");
            Play.Until(() => ClearRecorded(player, "18000005"), 10f, "stage_end recorded");
            Assert.Contains(Play.ServerLog, l => l.Contains("stage_end") && l.Contains("\"flag\":\"1\"") && l.Contains("RET_OK"));
            Play.MainToLobby();
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The final boss of chapter 5 (DongTakMK, stage 5-10): its intro (warning, eyes, the appear panel), one attack as it comes near
    // kills it, the story ending (UIGameEnding0510Panel, Table_GameEnding) shows, Skip goes on to the End dialog and the result.
    [Fact]
    public void TheFinalBossEndsInTheStoryEndingAndSkipGoesToTheResult()
    {
        FinalBossEndingSkipped(5, "UIGameEnding0510Panel/5_10_comic_01_1");
    }

    // DongTakMK again at 10-10, the last stage: its death shows the other story ending, UIGameEnding1010Panel.
    [Fact]
    public void TheLastStageBossEndsInTheLastEndingAndSkipGoesToTheResult()
    {
        FinalBossEndingSkipped(10, "UIGameEnding1010Panel/10_10_comic_01_1");
    }

    // Stage <chapter>-10 open (and the chapter's stage 1 cleared), scrolled to and started; the boss killed, the ending skipped, the
    // result recorded (stage_end), Main goes back to the lobby.
    static void FinalBossEndingSkipped(int chapter, string ending)
    {
        string prefs = Play.Start();
        string stage = (18000000 + chapter * 10).ToString();
        try
        {
            GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p =>
            {
                p.coin = 5;
                p.stage_list.Add(GameServer.Server.Strings("user_idx", p.user_idx, "stage_idx", (18000000 + chapter * 10 - 9).ToString(), "star", "3"));
                p.stage_list.Add(GameServer.Server.Strings("user_idx", p.user_idx, "stage_idx", stage, "star", "0"));
            });
            StartStage(chapter, 10);
            Play.Until(() => Play.Shows("UIBossAppearPanel"), 40f, "appear panel");
            TalkThrough();
            BossBehavior boss = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior;
            Play.Until(() => boss.transform.position.x < 2f, 20f, "the boss comes near");
            Play.Hold("attackButton");
            Play.Until(() => boss.DieConfirm(), 1f, "the boss dead");
            Play.Until(() => Play.Shows(ending), 20f, "the ending");
            string panel = ending.Split('/')[0];
            Play.Tap(panel + "/skipButton", 10f);
            Assert.False(Play.Shows(panel));
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 20f, "result");
            Play.Until(() => ClearRecorded(player, stage), 10f, "stage_end recorded");
            Play.MainToLobby();
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The bosses that no other test meets, each in its stage (chapter, stage), and how the player kills it once it fights.
    static readonly (int chapter, int stage, string boss, Action<BossBehavior> kill)[] AddedBosses =
    {
        (1, 10, "HwaUng", KillWhenNear),
        (2, 5, "ZhuRong", KillOnceItFights),
        (2, 10, "MaengHoek", CounterThenKill),
        (3, 5, "SnowMan", KillAfterStomp),
        (3, 10, "JangGack", KillWhenNear),
        (4, 5, "Python", KillWhenNear),
        (4, 10, "YuPo", KillAfterHold),
        (5, 5, "DongTak", KillWhenNear),
    };

    // Kills a boss that comes near: one attack (press and release) when it is within reach.
    internal static void KillWhenNear(BossBehavior boss)
    {
        Play.Until(() => boss.transform.position.x - UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position.x < 2f, 20f, "the boss comes near");
        Play.Hold("attackButton");
    }

    // Counters a dash (an attack on its lock-on mark), which throws the boss down near the player, and kills it there.
    static void CounterThenKill(BossBehavior boss)
    {
        Play.Until(() => UnitySingleton<LockOnEffectInfo>.instance.LockOnActiveConfirm(), 30f, "the lock-on mark");
        Play.Hold("attackButton");
        KillWhenNear(boss);
    }

    // Kills the snowman when its moving stomp has brought it near and it stands there after the stomp.
    static void KillAfterStomp(BossBehavior boss)
    {
        Play.Until(() => boss.GETCurrentState == LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE, 30f, "the stomp");
        Play.Until(() => boss.GETCurrentState == LANVAREX.CharacterState.STATE_BOSS_REVERT, 2f, "after the stomp");
        KillWhenNear(boss);
    }

    // Kills a boss that shoots from within reach (ZhuRong): once the fight has begun, attacks until a hit lands between its shots.
    static void KillOnceItFights(BossBehavior boss)
    {
        Play.Until(() => UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun, 10f, "the fight");
        Play.Until(() => { Play.Hold("attackButton"); return boss.DieConfirm(); }, 10f, "a hit");
    }

    // Lets the boss's dash grab and hold the player, then kills it as it stands before going back (YuPo's dash-end revert).
    internal static void KillAfterHold(BossBehavior boss)
    {
        Play.Until(() => boss.GETCurrentState == LANVAREX.CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT, 30f, "the hold");
        KillWhenNear(boss);
    }

    // A player with every added boss's stage open meets each in turn: the boss is summoned and talks, is killed, the End dialog
    // and the clear (stage_end) follow, and Main leads back through the lobby to stage select for the next.
    [Fact]
    public void EachAddedBossIsMetAndKilledInItsStage()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p =>
            {
                p.coin = p.max_coin = AddedBosses.Length;
                // Level 5 (with its exp, Table_PCStat) opens chapters 2 to 5 (Table_NormalStage OpenLevel).
                p.user_char_list.ForEach(c => { c["level"] = "5"; c["exp"] = "1000"; });
                foreach (var b in AddedBosses)
                {
                    p.stage_list.Add(GameServer.Server.Strings("user_idx", p.user_idx, "stage_idx", (18000000 + b.chapter * 10 - 9).ToString(), "star", "3"));
                    p.stage_list.Add(GameServer.Server.Strings("user_idx", p.user_idx, "stage_idx", (18000000 + b.chapter * 10 - 10 + b.stage).ToString(), "star", "0"));
                }
            });
            foreach (var b in AddedBosses)
            {
                string stage = (18000000 + b.chapter * 10 - 10 + b.stage).ToString();
                StartStage(b.chapter, b.stage);
                Play.Until(() => UnitySingleton<InGamePlayManager>.instance.GETBossBehavior != null, 60f, b.boss + " summoned");
                BossBehavior boss = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior;
                Assert.Equal(b.boss, boss.name);
                TalkThrough();
                b.kill(boss);
                Play.Until(() => boss.DieConfirm(), 1f, b.boss + " dead");
                TalkThrough();
                Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 20f, b.boss + "'s result");
                Play.Until(() => ClearRecorded(player, stage), 10f, "stage_end recorded");
                Play.MainToLobby();
                StageTests.LobbyToStageSelect();
            }
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // On stage select: scrolls to the chapter, selects the stage and starts it (Start on the stage, then on its boosters).
    internal static void StartStage(int chapter, int stage, string booster = null)
    {
        while (UnitySingleton<DataManager>.instance.Chapter != chapter)
        {
            int from = UnitySingleton<DataManager>.instance.Chapter;
            Play.Tap(from < chapter ? "rightButton" : "leftButton");
            Play.Until(() => UnitySingleton<DataManager>.instance.Chapter != from, 5f, "chapter " + chapter);
        }
        Play.Tap("StageBar" + chapter + "/StageButton/" + chapter + " - " + stage);
        Play.Until(() => UnitySingleton<DataManager>.instance.Stage == stage, 10f, "stage selected");
        if (!Play.Shows("UIStageSelectBoosterPanel"))
            Play.Tap("stageSelectStartButton");
        if (booster != null)
            Play.Tap(booster);
        Play.Tap("stageSelectStartButton");
        Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "main game");
    }
}
