using System.Linq;
using UnityEngine;
using Xunit;

// The character trial (Try) from the character panel: stage 1-5 with an unowned hero, then the game's buy offer.
public class TrialTests
{
    // Jangbi (not owned) is tried: no stage_start, the run with Jangbi to its boss, one attack kills it; the clear asks the goods
    // (user_charge_coin) and offers Jangbi for 30 jewels; OK buys it (market_buy_character): 30 jewels spent, Jangbi owned.
    [Fact]
    public void ATrialRunWithAnUnownedHeroEndsInItsBuyOffer()
    {
        string prefs = Play.Start();
        CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
        try
        {
            Play.NewUserToLobby("Hero");
            Play.Until(() => { lock (Play.ServerLog) return Play.ServerLog.Count(l => l.StartsWith("GameServer user_login ")) == 2; }, 10f, "the login of the day");
            GameServer.Player player = Play.Server.Record.players.Single();
            player.cash = 40;
            Play.Tap("characterButton");
            Play.Until(() => Play.Shows("UIBuyCharacterPanel") && EngineHost.FindActive("UIBuyCharacterPanel").GetComponent<UIPanel>().alpha == 1f, 5f, "the shop");
            Play.Tap("3030001");
            Play.Tap("characterExperienceButton");
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_MAINGAME, 20f, "the trial run");
            Assert.NotNull(EngineHost.FindActive("PCGroup/Jangbi"));

            Play.Until(() => UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart, 30f, "the boss");
            BossBehavior boss = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior;
            Play.Until(() => boss.GETCurrentState == LANVAREX.CharacterState.STATE_DTANK_ATTACKREADY, 20f, "the boss comes near");
            Play.Hold("attackButton");
            Play.Until(() => boss.DieConfirm(), 1f, "the boss dead");
            Play.Until(() => Play.State == UIStateManager.UI_STATE.STATE_RESULT && Play.Takes("UIPopUpPanel/OKButton"), 20f, "the buy offer");
            Assert.Equal("30", Play.Label("UIPopUpPanel/goodsValue"));
            lock (Play.ServerLog)
                Assert.DoesNotContain(Play.ServerLog, l => l.StartsWith("GameServer stage_start ") || l.StartsWith("GameServer stage_end "));
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => player.user_char_list.Exists(c => c["char_id"] == "3030001"), 5f, "Jangbi bought");
            Assert.Equal(10, player.cash);
            Play.Tap("UIPopUpPanel/OKButton");
            Play.ToLobby(30f);
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
        finally
        {
            Play.End(prefs);
        }
    }
}
