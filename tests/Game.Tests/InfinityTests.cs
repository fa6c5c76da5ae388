using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The infinity run (today's map 1, stage 1-1's bandit), from stage select to the result and the share panel.
public class InfinityTests
{
    static string Sprite(string path)
    {
        GameObject go = EngineHost.FindActive(path);
        return go == null ? null : go.GetComponent<UISprite>().spriteName;
    }

    static GameServer.Player ToInfinityRun(ref string prefs, int jewels)
    {
        GameServer.Player player = StageTests.ReturningUserToStageSelect(ref prefs, p => { p.coin = 5; p.cash = jewels; });
        Play.Tap("stageSelectInfinityButton");
        Play.Tap("stageSelectStartButton");
        Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "infinity run");
        return player;
    }

    // The clock starts at 30 s; each wave brings its bonus seconds (Table_InfinityBonusTime) and a bandit, each kill a second
    // (Table_InfinityNPCStat Time). When the clock runs out the player falls; giving up the continue ends the run
    // (infinity_stage_end with the waves and kills), and Share opens the share panel.
    [Fact]
    public void AnInfinityRunEndsInTheResultAndItsScoreIsShared()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToInfinityRun(ref prefs, 0);
            Play.Until(() => Sprite("infinityTimeText_1") == "timernum_3", 5f, "the clock");
            Play.Fight(() => Sprite("waveCount01") == "wave_02", 20f, "wave 2");
            Play.Fight(() => EngineHost.Screen().Contains("\"+ 2 Sec\""), 2f, "the wave's bonus time");
            Play.Fight(() => Play.Shows("UIPopUpPanel/CancelButton"), 120f, "the clock run out");
            Play.Tap("UIPopUpPanel/CancelButton", 20f);
            InGamePlayManager run = UnitySingleton<InGamePlayManager>.instance;
            int waves = run.GETCurrentInfinityWaveCount;
            Assert.True(waves > 6, "waves " + waves); // past the sixth, where the map patterns come round again
            Play.Until(() => Play.Logged("infinity_stage_end", "\"wave_count\":\"" + waves + "\"", "RET_OK"), 20f, "infinity_stage_end");
            Assert.True(run.GETInfinityScore > 0);
            Assert.Equal(run.GETInfinityScore, player.events.infinity_best["0"]);
            Play.Tap("resultNextStageButton", 20f);
            Play.Tap("infinityWarSnsPanel/snsTwitterButton");
            Play.Until(() => Play.Label("UIPopUpPanel/ExplanationLabel") == "Your score is posted.", 5f, "posted");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Tap("infinityWarSnsPanel/closeButton");
            Play.MainToLobby();
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // Each continue (infinity_stage_restart) costs the jewels the game counts, 1 then 2; at 4 with none left it offers the shop.
    [Fact]
    public void EachContinueDoublesItsJewelCost()
    {
        string prefs = Play.Start();
        try
        {
            GameServer.Player player = ToInfinityRun(ref prefs, 3);
            foreach (int left in new[] { 2, 0 })
            {
                Play.Tap("UIPopUpPanel/OKButton", 30f);
                Play.Tap("UIPopUpPanel/OKButton");
                Play.Until(() => player.cash == left && !Play.Shows("UIPopUpPanel"), 5f, "continue");
            }
            Assert.Equal(2, Play.ServerLog.Count(l => l.StartsWith("GameServer infinity_stage_restart ") && l.Contains("RET_OK")));
            Play.Until(() => Play.Label("UIPopUpPanel/TitleLabel") == "Not enough jewels", 30f, "the shop offer");
            Play.Tap("UIPopUpPanel/CancelButton");
            Play.Until(() => Play.Logged("infinity_stage_end", "RET_OK"), 20f, "infinity_stage_end");
            Assert.Equal(1, CustomPlayerPrefs.GetIntData(LANVAREX.DataKey.InfinityContinueNeedJewel));
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }
}
