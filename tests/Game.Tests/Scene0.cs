using System;
using System.IO;
using UnityEngine;

// The start as host/ does it: fresh settings (a temporary prefs file), then scene 0, the intro panel prefab of Assets/Resources.
static class Scene0
{
    public static string Start()
    {
        string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        Load(prefs);
        return prefs;
    }

    // A new start of the app on that device: the engine reset with those prefs, the game's plain (non-component)
    // singletons new as in a new process, then scene 0.
    public static void Load(string prefs)
    {
        foreach (Type t in typeof(NetworkTableData).Assembly.GetTypes())
            if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                t.BaseType.GetProperty("instance").SetValue(null, Activator.CreateInstance(t, true));
        EngineHost.Reset(prefs);
        EngineHost.LoadScene("UIIntroPanel");
    }

    public static void End(string prefs)
    {
        EngineHost.Reset(prefs);
        File.Delete(prefs);
    }
}
