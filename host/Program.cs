// Stands in for the Unity player's start: loads scene 0 (the intro panel), runs frames and reads typed commands.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    // Scene 0 holds only the intro panel, the same prefab UIManager shows for the intro state.
    public const string Scene0 = "UIIntroPanel";
    // Frames run after each tap, press, release or key, so that it takes effect (6 frames).
    const float Settle = 0.1f;

    public static void Main()
    {
        // The player loads the game's scripts (Unity's Assembly-CSharp) before scene 0 names their components.
        System.Reflection.Assembly.Load("Game");
        EngineHost.Reset();
        EngineHost.LoadScene(Scene0);
        EngineHost.Run(Settle);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            Console.WriteLine("> " + line);
            bool found = true;
            switch (command)
            {
                case "tap": found = EngineHost.Tap(arg); break;
                case "press": found = EngineHost.Press(arg); break;
                case "release": found = EngineHost.Release(arg); break;
                case "type": found = Type(arg); break;
                case "slide": found = Slide(arg); break;
                case "away": EngineHost.Pause(true); EngineHost.Pause(false); break;
                case "key":
                    if (!Enum.TryParse(arg, true, out KeyCode key)) { Console.WriteLine("key needs a key name, e.g. key Escape (the Android back key)"); continue; }
                    EngineHost.Key(key, true); EngineHost.Frame(); EngineHost.Key(key, false); break;
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) EngineHost.Run(seconds);
                    else Console.WriteLine("wait needs seconds, e.g. wait 5");
                    continue;
                case "screen": Console.Write(EngineHost.Screen()); continue;
                case "quit": Application.Quit(); continue;
                default: Console.WriteLine("commands: tap <name or path>, press <name>, release <name>, type <input name or path> <text>, slide <slider name or path> <0..1>, away, wait <seconds>, screen, key <name>, quit"); continue;
            }
            if (!found) Console.WriteLine("no active object: " + arg);
            EngineHost.Run(Settle);
        }
        Application.Quit();
    }

    // Text typed into an NGUI input on the device keyboard: the value it leaves (the label shows it), then the keyboard's Done (Submit).
    static bool Type(string arg)
    {
        int space = arg.IndexOf(' ');
        GameObject g = EngineHost.FindActive(space < 0 ? arg : arg.Substring(0, space));
        UIInput input = g != null ? g.GetComponent<UIInput>() : null;
        if (input == null) return false;
        input.value = space < 0 ? "" : arg.Substring(space + 1);
        input.Submit();
        return true;
    }

    // A drag of an NGUI slider or scroll bar to a value from 0 to 1 (its onChange handlers run).
    static bool Slide(string arg)
    {
        int space = arg.LastIndexOf(' ');
        GameObject g = space < 0 ? null : EngineHost.FindActive(arg.Substring(0, space));
        UIProgressBar bar = g != null ? g.GetComponent<UIProgressBar>() : null;
        if (bar == null || !float.TryParse(arg.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) return false;
        bar.value = value;
        return true;
    }
}
