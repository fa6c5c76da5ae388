using System.IO;
using UnityEngine;

// The start as host/ does it: fresh settings (a temporary prefs file), then scene 0, the intro panel prefab of Assets/Resources.
static class Scene0
{
    public static string Start()
    {
        string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        EngineHost.Reset(prefs);
        EngineHost.LoadScene("UIIntroPanel");
        return prefs;
    }

    public static void End(string prefs)
    {
        EngineHost.Reset(prefs);
        File.Delete(prefs);
    }
}
