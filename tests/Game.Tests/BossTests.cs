using System;
using UnityEngine;
using Xunit;

// Issue 16: stage 1-5 ends with the summoned boss (DTank): warning, dialogs, the fight, the clear and its result.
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
        Play.Tap("StageBar1/StageButton/1 - 5");
        Play.Tap("stageSelectStartButton");
        Play.Tap("stageSelectStartButton");
        Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "main game");
        return player;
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
            Play.Until(() => player.stage_list.Exists(e => e["stage_idx"] == "18000005" && e["star"] != "0"), 10f, "stage_end recorded");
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
            for (int c = 2; c <= chapter; c++)
            {
                Play.Tap("rightButton");
                Play.Until(() => UnitySingleton<DataManager>.instance.Chapter == c, 5f, "chapter " + c);
            }
            Play.Tap("StageBar" + chapter + "/StageButton/" + chapter + " - 10");
            Play.Until(() => UnitySingleton<DataManager>.instance.Chapter == chapter && UnitySingleton<DataManager>.instance.Stage == 10, 10f, "stage selected");
            Play.Tap("stageSelectStartButton");
            Play.Tap("stageSelectStartButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "main game");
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
            Play.Until(() => player.stage_list.Exists(e => e["stage_idx"] == stage && e["star"] != "0"), 10f, "stage_end recorded");
            Play.MainToLobby();
        }
        finally
        {
            Play.End(prefs);
        }
    }
}
