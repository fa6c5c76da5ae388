using GameServer;
using UnityEngine;
using Xunit;

// A new account is made on the title and reaches the lobby; the same device starts again straight into the lobby;
// the game's own nickname check and the server's E_PLAY_USER keep the nickname panel up.
public class AccountTests
{
    [Fact]
    public void NewUserReachesTheLobbyAndLogsInAgain()
    {
        string prefs = Play.Start();
        try
        {
            Play.NewUserToLobby("Hero");
            Assert.Contains("UICartoonPanel/touchSkip", Play.Tapped);
            Player player = Assert.Single(Play.Server.Record.players);
            Assert.Equal("Hero", Play.Label("UINickNamePanel/nickNameName"));
            Assert.Equal(player.coin.ToString(), Play.Label("UIGoodsPanel/mandoo"));
            Assert.Equal(player.money.ToString(), Play.Label("UIGoodsPanel/money"));
            Assert.Equal(player.cash.ToString(), Play.Label("UIGoodsPanel/cash"));

            Play.Restart(prefs);
            Play.LoginToLobby();
            Assert.DoesNotContain("UICartoonPanel/touchSkip", Play.Tapped);
            Assert.Single(Play.Server.Record.players);
            Assert.Equal("Hero", Play.Label("UINickNamePanel/nickNameName"));

            // While the tutorial runs the goods panel shows the tutorial's goods (the same as a new account's); once its last
            // step has set TutorialAllClear, a start shows the record's, fetched by user_charge_coin.
            player.money = 1234;
            player.cash = 12;
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.Restart(prefs);
            Play.LoginToLobby();
            Play.Until(() => Play.Label("UIGoodsPanel/money") == "1,234" && Play.Label("UIGoodsPanel/cash") == "12", 5f, "the record's goods");
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void AnEmptyNicknameIsRefusedByTheGame()
    {
        string prefs = Play.Start();
        try
        {
            Play.ToNickName();
            Play.Type("nickNameInput", "  ");
            Play.Tap("nickNameOkButton");
            EngineHost.Run(2f);
            Assert.True(Play.Takes("nickNameOkButton"));
            Assert.DoesNotContain(Play.ServerLog, line => line.Contains("user_join"));
            Assert.Empty(Play.Server.Record.players);
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    [Fact]
    public void ANicknameTakenShowsThePopupAndTheNicknamePanelAgain()
    {
        string prefs = Play.Start();
        try
        {
            Play.Server.Record.players.Add(new Player { user_idx = "1", nick_name = "Hero", devices_id = "another device" });
            Play.Server.Record.next_idx = 2;
            Play.ToNickName();
            Play.Type("nickNameInput", "Hero");
            Play.Tap("nickNameOkButton");
            Play.Until(() => Play.Takes("UIPopUpPanel/OKButton"), 10f, "popup");
            Assert.Contains(Play.ServerLog, line => line.Contains("user_join") && line.Contains("E_PLAY_USER"));
            Assert.Equal("That nickname cannot be used. Please choose another.", Play.Label("UIPopUpPanel/ExplanationLabel"));
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Takes("nickNameOkButton") && !Play.Shows("UIPopUpPanel"), 5f, "nickname panel back");
            Assert.Equal("", Play.Label("nickNameLabel"));
            Assert.Single(Play.Server.Record.players);
            Assert.Empty(EngineHost.Errors);
        }
        finally
        {
            Play.End(prefs);
        }
    }
}
