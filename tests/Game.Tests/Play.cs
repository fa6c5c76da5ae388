using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The shared start for job tests: one server stand-in per test process (GAME_SERVER_URL is read once, by
// LANVAREX.NetworkUrl's static fields), a fresh record and fresh prefs per test, and taps through the title as a user.
//   string prefs = Play.Start();                      // fresh record + prefs, scene 0 loaded
//   try { Play.NewUserToLobby("Hero"); ... } finally { Play.End(prefs); }
static class Play
{
    public static readonly GameServer.Server Server = new GameServer.Server();
    // The server's log lines (one per request), cleared by Start.
    public static readonly List<string> ServerLog = new List<string>();
    // The steps ToLobby tapped on its way (download popup, notice, cartoon skip), cleared by Start and Restart.
    public static readonly List<string> Tapped = new List<string>();

    // Runs when the test assembly loads, before any test touches a game type.
    [ModuleInitializer]
    internal static void Init()
    {
        Server.Log = line => { lock (ServerLog) ServerLog.Add(line); };
        Server.Start(0, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json"));
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
        // As the player does: the game's scripts are loaded before scene 0 names their components.
        System.Reflection.Assembly.Load("Game");
    }

    // A fresh server record and fresh prefs, then scene 0 (the intro panel). Returns the prefs file for Restart and End.
    public static string Start()
    {
        Server.Record = new GameServer.Record();
        Server.Mode = string.Empty;
        lock (ServerLog) ServerLog.Clear();
        Tapped.Clear();
        return Scene0.Start();
    }

    // The same device started again: the engine reset with the same prefs, scene 0 loaded.
    public static void Restart(string prefs)
    {
        Tapped.Clear();
        Scene0.Load(prefs);
    }

    public static void End(string prefs)
    {
        Scene0.End(prefs);
    }

    public static UIStateManager.UI_STATE State
    {
        get { return UnitySingleton<UIStateManager>.instance.GETCurrentState(); }
    }

    // Runs frames until cond holds; fails the test (with the screen) when it does not within maxSeconds of game time.
    public static void Until(Func<bool> cond, float maxSeconds = 30f, string what = null)
    {
        if (!EngineHost.RunUntil(cond, maxSeconds))
            Assert.Fail("not reached" + (what == null ? "" : ": " + what) + "\n" + EngineHost.Screen() + string.Join("\n", EngineHost.Errors));
    }

    // Waits (up to maxSeconds) until the object of that name or path takes taps, taps it, then runs 0.1 s of frames.
    public static void Tap(string nameOrPath, float maxSeconds = 10f)
    {
        Until(() => Takes(nameOrPath), maxSeconds, nameOrPath);
        Assert.True(EngineHost.Tap(nameOrPath));
        EngineHost.Run(0.1f);
    }

    // Types text into the active UIInput of that name or path, as host's `type` does.
    public static void Type(string nameOrPath, string text, float maxSeconds = 10f)
    {
        Until(() => EngineHost.FindActive(nameOrPath) != null, maxSeconds, nameOrPath);
        UIInput input = EngineHost.FindActive(nameOrPath).GetComponent<UIInput>();
        Assert.NotNull(input);
        input.value = text;
        input.Submit();
        EngineHost.Run(0.1f);
    }

    public static bool Shows(string nameOrPath)
    {
        return EngineHost.FindActive(nameOrPath) != null;
    }

    // The object shows and takes taps (its screen line has "[tap]").
    public static bool Takes(string nameOrPath)
    {
        string name = nameOrPath.Substring(nameOrPath.LastIndexOf('/') + 1) + " [";
        return Shows(nameOrPath) && Array.Exists(EngineHost.Screen().Split('\n'), l => l.TrimStart().StartsWith(name) && l.Contains("[tap]"));
    }

    // From a fresh Start: the title tap, terms, guest, new game, the nickname, through the patch, tables, notice and cartoon to the lobby.
    public static void NewUserToLobby(string nick)
    {
        ToNickName();
        Type("nickNameInput", nick);
        Tap("nickNameOkButton");
        ToLobby();
    }

    // From a fresh Start to the nickname panel of a new user.
    public static void ToNickName()
    {
        Tap("gameLabel", 15f);
        Tap("technoOkButton");
        Tap("joinGalreLor");
        Tap("firstGameStartButton");
        Until(() => Shows("nickNameInput"), 15f, "nickname panel");
    }

    // After the login: taps OK on the download popup, closes the notice and skips the cartoon as they come, until the
    // lobby shows its panel and the goods (currencies).
    public static void ToLobby(float maxSeconds = 120f)
    {
        Until(() =>
        {
            if (State == UIStateManager.UI_STATE.STATE_LOBBY && Shows("UILobbyPanel_New") && Shows("UIGoodsPanel"))
                return true;
            foreach (string step in new[] { "UIPopUpPanel/OKButton", "UINoticePanel/closeButton", "UICartoonPanel/touchSkip" })
                if (Takes(step))
                {
                    Tapped.Add(step);
                    EngineHost.Tap(step);
                }
            return false;
        }, maxSeconds, "lobby");
    }

    // Whether the server stand-in answered that key, on a log line holding all the parts.
    public static bool Logged(string key, params string[] parts)
    {
        lock (ServerLog)
            return ServerLog.Exists(l => l.StartsWith("GameServer " + key + " ") && parts.All(l.Contains));
    }

    // The screen dump's line of the object of that name (trimmed), null when it is not shown.
    public static string Line(string name)
    {
        return EngineHost.Screen().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " [") || l == name);
    }

    // Waits until the screen shows that text (a label's or a popup's).
    public static void Says(string text, float maxSeconds = 10f)
    {
        Until(() => EngineHost.Screen().Contains("\"" + text + "\""), maxSeconds, text);
    }

    // The server record's player of that nickname.
    public static GameServer.Player Player(string nick)
    {
        return Server.Record.players.Find(p => p.nick_name == nick);
    }

    // The text of the active NGUI label of that name or path; null when none is active.
    public static string Label(string path)
    {
        GameObject go = EngineHost.FindActive(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    // A game button held down for that long, then let go (the press and release halves of a tap).
    public static void Hold(string button, float held = 0.05f)
    {
        Assert.True(EngineHost.Press(button));
        EngineHost.Run(held);
        Assert.True(EngineHost.Release(button));
    }

    // In a run: attacks (the attack button held 0.05 s) each living bandit that comes within 2.5 of the player, until cond holds.
    public static void Fight(Func<bool> cond, float maxSeconds, string what)
    {
        float released = 0;
        Until(() =>
        {
            if (released > 0 && Time.time > released && EngineHost.Release("attackButton"))
                released = 0;
            else if (released == 0 && NearBandit() && EngineHost.Press("attackButton"))
                released = Time.time + 0.05f;
            return cond();
        }, maxSeconds, what);
    }

    // Whether a living bandit is within 2.5 ahead of the player ("Bandit#2" is the second shown one).
    static bool NearBandit()
    {
        GameObject player = EngineHost.FindActive("PCGroup/Joun"), bandit;
        for (int n = 1; player != null && (bandit = EngineHost.FindActive("NPCGroup/Bandit#" + n)) != null; n++)
            if (!bandit.GetComponent<NPCBehavior>().DieConfirm() && bandit.transform.position.x - player.transform.position.x < 2.5f)
                return true;
        return false;
    }

    // On the result: Main, back to the lobby, and no game error on the way.
    public static void MainToLobby()
    {
        Tap("resultMainMoveButton");
        ToLobby(30f);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    // From a fresh Start: the account, put in the record with its transfer code (tb_otp), moves to this device by that
    // code (title, terms, guest, "from another device") and on to the lobby, its tutorials passed as the transfer does.
    public static void TransferToLobby(GameServer.Player account)
    {
        Server.Record.players.Add(account);
        Server.Record.next_idx = int.Parse(account.user_idx) + 1;
        Tap("gameLabel", 15f);
        Tap("technoOkButton");
        Tap("joinGalreLor");
        Tap("flowGameStartButton");
        Type("changeDeviceInput", account.tb_otp);
        Tap("changeDeviceOkButton");
        ToLobby();
    }

    // From a Restart of a device that has logged in before: the title tap, then on to the lobby.
    public static void LoginToLobby()
    {
        Tap("gameLabel", 15f);
        ToLobby();
    }
}
