// Stand-in for the game's Android bridge (SangokushirushAndroid; its Java side is not here): a device with a clipboard, no other apps, and store and community pages that are only logged.
using System;
using UnityEngine;

public class SangokushirushAndroid
{
    static SangokushirushAndroid shared;

    public static SangokushirushAndroid instance { get { return shared ?? (shared = new SangokushirushAndroid()); } }

    public string ClipboardText { get; private set; }

    // No GPU here, so the OpenGL ES 2.0 resources are chosen.
    public bool IsSupportedOpengles3_0()
    {
        return false;
    }

    public void ClipboardSetText(string text)
    {
        ClipboardText = text;
    }

    public void FindAndroidApp(string appName, Action<bool> result)
    {
        Debug.Log("Android: app " + appName + " is not installed");
        if (result != null) result(false);
    }

    public void GoPlayStore()
    {
        Debug.Log("Android: open the Play Store page of the game");
    }

    public void OpenOfficialCommunity_android()
    {
        Debug.Log("Android: open the official community page");
    }
}
