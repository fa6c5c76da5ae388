using UnityEngine;
using Xunit;
public class H17TmpPromo
{
    [Fact]
    public void Promo()
    {
        string prefs = Play.Start();
        try
        {
            Play.Server.Record.vpreca = new System.Collections.Generic.Dictionary<string, string> { { "serial", "VP-1234-5678" }, { "url", Play.Server.Url + "client/vpreca.tb" } };
            CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
            Play.NewUserToLobby("Ann"); Play.Until(() => Play.Shows("UIAttendancePanel"), 10f);
            UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.VPRECA_PROMOTION_PANEL, false);
            EngineHost.Run(0.5f);
            System.Console.WriteLine(EngineHost.Screen());
            Play.Tap("vPrecaCopyButton");
            Assert.Equal("VP-1234-5678", SangokushirushAndroid.instance.ClipboardText);
            EngineHost.Run(0.5f);
            System.Console.WriteLine(EngineHost.Screen());
            Play.Tap("vPrecaWebViewButton");
            Play.Tap("vPrecaCloseEvent");
            System.Console.WriteLine(EngineHost.Screen());
            Play.Tap("UIPopUpPanel/OKButton");
            EngineHost.Run(0.5f); System.Console.WriteLine("AFTER\n" + EngineHost.Screen());
            System.Console.WriteLine(string.Join("\n", EngineHost.Errors));
        }
        finally { Play.End(prefs); }
    }
}
