using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Device transfer, banners, the back key and network errors, through taps as a user makes them.
public class AccountTransferTests
{
    // Option > device transfer gives a one-time code (copied to the clipboard); a fresh install enters it on the title
    // (a wrong code first takes the game's popup) and reaches the lobby as the same account; the old install's next start
    // finds the account gone and wipes its data.
    [Fact]
    public void TransferCodeMovesTheAccountToAFreshInstall()
    {
        string prefsOld = Play.Start(), prefsNew = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        try
        {
            Play.NewUserToLobby("Hero");
            string userIdx = CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx);
            Play.Tap("optionButton");
            Play.Tap("phoneChangeButton");
            Play.Tap("promiseButton");
            Play.Until(() => Play.Shows("codeLabel"), 5f, "the transfer code");
            string code = Play.Label("codeLabel");
            Assert.Equal(8, code.Length);
            Play.Tap("copyButton");
            Assert.Equal(code, SangokushirushAndroid.instance.ClipboardText);

            GrowthPush.TrackedEvents.Clear();
            com.adjust.sdk.Adjust.TrackedEvents.Clear();
            Play.Restart(prefsNew);
            Play.Tap("gameLabel", 15f);
            Play.Tap("technoOkButton");
            Play.Tap("joinGalreLor");
            Play.Tap("flowGameStartButton");
            Play.Type("changeDeviceInput", "00000000");
            Play.Tap("changeDeviceOkButton");
            Play.Until(() => Play.Takes("UIPopUpPanel/OKButton"), 5f, "the wrong code popup");
            Assert.Contains("Connection failed", EngineHost.Screen());
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Type("changeDeviceInput", SangokushirushAndroid.instance.ClipboardText);
            Play.Tap("changeDeviceOkButton");
            Play.ToLobby();
            Assert.Equal(userIdx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
            Assert.Contains("nickNameName [label \"Hero\"]", EngineHost.Screen());
            // The new install's launch and its patch reached push and analytics.
            Assert.Equal(new[] { "Launch" }, GrowthPush.TrackedEvents);
            Assert.Contains(com.adjust.sdk.Adjust.TrackedEvents, e => e.eventToken == "YOUR_ADJUST_PATCH_EVENT_TOKEN");

            Play.Restart(prefsOld);
            Play.Until(() => Play.Takes("UIPopUpPanel/OKButton"), 5f, "the device change notice");
            Assert.Contains("Your account has moved to another device", EngineHost.Screen());
            Assert.Equal("", CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
            Play.Tap("UIPopUpPanel/OKButton");
            Play.Until(() => Play.Takes("gameLabel"), 15f, "the title");
        }
        finally
        {
            Play.End(prefsNew);
            Play.End(prefsOld);
        }
    }

    // A server that does not answer: one silent retry 6 s later, then the game's retry-or-quit popup; its retry goes through
    // once the server answers again.
    [Fact]
    public void UnansweredRequestRetriesOnceThenAsks()
    {
        string prefs = Play.Start();
        try
        {
            Play.Tap("gameLabel", 15f);
            Play.Tap("technoOkButton");
            Play.Tap("joinGalreLor");
            Play.Server.Mode = "down";
            Play.Tap("firstGameStartButton");

            Play.Until(() => Down() == 1, 5f, "the first user_chk");
            Play.Until(() => Down() == 2, 7f, "the silent retry");
            Assert.False(Play.Shows("UIPopUpPanel"));
            Play.Until(() => Play.Shows("UIPopUpPanel"), 7f, "the network error popup");
            Assert.Equal(2, Down());
            string screen = EngineHost.Screen();
            Assert.Contains("Network error", screen);
            Assert.Contains("CancelButton [tap]", screen);

            Play.Server.Mode = "";
            Play.Tap("OKButton");
            Play.Until(() => Play.Shows("nickNameInput"), 10f, "the nickname box after the retry");
            Assert.False(EngineHost.QuitRequested);
        }
        finally
        {
            Play.Server.Mode = "";
            Play.End(prefs);
        }
    }

    // The back key in the lobby of a player past the tutorial: the quit confirm; Cancel keeps the game and the next back asks
    // again. (Its OK quits: not tapped here, as the game's quit handlers tear down statics the later tests of this process use.)
    [Fact]
    public void BackKeyInTheLobbyAsksBeforeQuitting()
    {
        string prefs = Play.Start();
        try
        {
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Hero");

            // A press first closes a panel open over the lobby (the options, the day's attendance), one a press; then it asks.
            Play.Tap("optionButton");
            Play.Until(() => Play.Shows("UIOptionPanel"), 2f, "the options");
            Back();
            Assert.False(Play.Shows("UIOptionPanel"));
            for (int i = 0; i < 3 && !Play.Shows("UIPopUpPanel"); i++)
                Back();
            Assert.False(Play.Shows("UIAttendancePanel"));
            Play.Until(() => Play.Takes("UIPopUpPanel/CancelButton"), 2f, "the quit confirm");
            Assert.Contains("Quit the game?", EngineHost.Screen());
            Play.Tap("UIPopUpPanel/CancelButton");
            Assert.False(Play.Shows("UIPopUpPanel"));
            Assert.False(EngineHost.QuitRequested);

            Back();
            Play.Until(() => Play.Takes("UIPopUpPanel/OKButton"), 2f, "the quit confirm again");
            Assert.Contains("Quit the game?", EngineHost.Screen());
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The back key during a run of stage 1-1 pauses it as the pause button does (the pause panel's Replay and Exit, time
    // stopped); a second press while paused is let through to nothing.
    [Fact]
    public void BackKeyPausesARun()
    {
        string prefs = Play.Start();
        try
        {
            StageTests.ReturningUserToStageSelect(ref prefs, p => { });
            Play.Tap("stageSelectStartButton");
            Play.Tap("stageSelectStartButton");
            Play.Until(() => UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun, 20f, "the run");
            Back();
            Assert.True(Play.Takes("UIMainGamePausePanel/rePlayButton") && Play.Takes("UIMainGamePausePanel/exitButton"));
            Assert.Equal(0f, Time.timeScale);
            Back();
            Assert.True(Play.Takes("UIMainGamePausePanel/rePlayButton"));
            Assert.Equal(UIStateManager.UI_STATE.STATE_MAINGAME, Play.State);
        }
        finally
        {
            Play.End(prefs);
        }
    }

    // The server's banners (from its record) show over the lobby, a picture and a toggle each; a tap on one opens its page in
    // the web view of the notice panel.
    [Fact]
    public void BannersShowInTheLobbyAndOpenTheirPage()
    {
        string prefs = Play.Start();
        try
        {
            string page = Play.Server.Url + "client/event";
            for (int i = 1; i <= 2; i++)
                Play.Server.Record.banners.Add(GameServer.Server.Strings("banner", Play.Server.Url + "client/banner" + i + ".png", "url", page + i));
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Hero");
            Play.Until(() => EngineHost.Screen().Contains("[texture banner2.png]"), 5f, "the banners");
            Assert.True(Play.Takes("UIBannerPanel/1"));
            Assert.True(EngineHost.Tap(page + "1"));
            Play.Until(() => EngineHost.Screen().Contains("UINoticePanel [web page " + page + "1 "), 5f, "the banner's page");
        }
        finally
        {
            Play.End(prefs);
        }
    }

    static void Back()
    {
        EngineHost.Key(KeyCode.Escape, true);
        EngineHost.Frame();
        EngineHost.Key(KeyCode.Escape, false);
        EngineHost.Run(0.1f);
    }

    static int Down()
    {
        lock (Play.ServerLog) return Play.ServerLog.Count(l => l.StartsWith("GameServer down: user_chk"));
    }
}
