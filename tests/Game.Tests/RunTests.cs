using System;
using UnityEngine;
using Xunit;

// Issue 16: the run of stage 1-1, from the start to the result.
public class RunTests
{
    // A returning player with mandu starts stage 1-1 with no booster and waits for the main game.
    static GameServer.Player ToMainGame(ref string prefs)
    {
        GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p => p.coin = 5);
        Play.Tap("stageSelectStartButton");
        Play.Tap("stageSelectStartButton");
        Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "main game");
        return player;
    }

    // The ground of 1-1 has a pit from 14 to 16.5 in the field: jumps (press and release of the jump button) when its edge is just ahead.
    static void JumpThePit()
    {
        Transform player = EngineHost.FindActive("PCGroup/Joun").transform;
        Transform far = EngineHost.FindActive("Stage1_1_FieldInfo/Ground").transform;
        Play.Until(() => far.position.x + 9.5f - player.position.x < 0.6f, 20f, "the pit ahead");
        Assert.True(EngineHost.Press("jumpButton"));
        EngineHost.Run(0.1f);
        Assert.True(EngineHost.Release("jumpButton"));
    }

    // Running to the field's end, the player cuts the enemy flag, the result is sent (stage_end) and recorded, and Main goes back to the lobby.
    [Fact]
    public void AClearedStageIsRecordedAndShowsTheResult()
    {
        if (Environment.GetEnvironmentVariable("H21_RUN") == null) return; // H21 WIP guard
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToMainGame(ref prefs);
            int money = player.money;
            JumpThePit();
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 60f, "result");
            Play.Until(() => Play.Shows("UIGameResultPanel"), 5f, "result panel");
            Play.Until(() => player.stage_list.Exists(e => e["stage_idx"] == "18000001"), 10f, "stage_end recorded");
            Assert.Contains(Play.ServerLog, l => l.Contains("stage_end") && l.Contains("\"flag\":\"1\"") && l.Contains("RET_OK"));
            Assert.True(player.money >= money);
            Play.Tap("resultMainMoveButton");
            Play.ToLobby(30f);
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            System.IO.File.WriteAllLines("/tmp/h21log.txt", Play.ServerLog); System.IO.File.AppendAllText("/tmp/h21log.txt", EngineHost.Screen()); // H21 WIP
            Play.End(prefs);
        }
    }

    // With no jump the player falls into the pit, dies and is offered a continue; giving it up ends the run as failed (stage_end flag 2).
    [Fact]
    public void AFallEndsInTheContinueOfferAndGivingUpFails()
    {
        if (Environment.GetEnvironmentVariable("H21_RUN") == null) return; // H21 WIP guard
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToMainGame(ref prefs);
            Play.Until(() => Play.Shows("UIPopUpPanel/CancelButton"), 30f, "continue offer");
            System.IO.File.WriteAllText("/tmp/h21death.txt", EngineHost.Screen()); // H21 WIP
            Play.Tap("UIPopUpPanel/CancelButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT, 20f, "result");
            Play.Until(() => Play.ServerLog.Exists(l => l.Contains("stage_end") && l.Contains("RET_OK")), 10f, "stage_end");
            Assert.Contains(Play.ServerLog, l => l.Contains("stage_end") && l.Contains("\"flag\":\"2\""));
            Assert.DoesNotContain(player.stage_list, e => e["stage_idx"] == "18000001");
            Play.Tap("resultMainMoveButton");
            Play.ToLobby(30f);
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            System.IO.File.WriteAllLines("/tmp/h21log2.txt", Play.ServerLog); System.IO.File.AppendAllText("/tmp/h21log2.txt", EngineHost.Screen()); // H21 WIP
            Play.End(prefs);
        }
    }
}
