/*
 * Values written through CustomPlayerPrefs must come back after EngineHost.Reset reloads the same
 * file, along with later adds and deletes, while a second file starts without them.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CustomPlayerPrefsTests
{
    [Fact]
    public void ValuesSurviveAReload()
    {
        // Random temporary file names keep this test apart from other runs; the finally block
        // deletes both files.
        string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        string other = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        try
        {
            EngineHost.Reset(prefs);
            CustomPlayerPrefs.SetIntData("StageLevel", 7);
            CustomPlayerPrefs.SetStringData("NickName", "Hero");
            CustomPlayerPrefs.SetBool("SoundOn", true);

            EngineHost.Reset(prefs);
            Assert.Equal(7, CustomPlayerPrefs.GetIntData("StageLevel"));
            Assert.Equal("Hero", CustomPlayerPrefs.GetStringData("NickName"));
            Assert.True(CustomPlayerPrefs.GetBoolData("SoundOn"));
            // The stored 7 plus 2 must read back as 9 after the next reload.
            CustomPlayerPrefs.AddIntData("StageLevel", 2);
            CustomPlayerPrefs.DeleteRegistKey("NickName");

            EngineHost.Reset(prefs);
            Assert.Equal(9, CustomPlayerPrefs.GetIntData("StageLevel"));
            Assert.False(CustomPlayerPrefs.FindContainsKey(2, "NickName"));

            EngineHost.Reset(other);
            // The unset key in the fresh file reads as 0.
            Assert.Equal(0, CustomPlayerPrefs.GetIntData("StageLevel"));
        }
        finally
        {
            File.Delete(prefs);
            File.Delete(other);
        }
    }
}
