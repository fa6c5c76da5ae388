// Stand-in for UnityEngine.Application (engine not available): level loads that keep only DontDestroyOnLoad objects, quit flag, paths under the prefs folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        internal static string levelName = "";
        static readonly List<string> levels = new List<string>();

        /// <summary>
        /// These always give Android and false in this stub, unlike Unity, which reports the
        /// platform and editor it actually runs in.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isLoadingLevel { get { return EngineHost.pendingLevel != null; } }
        public static string loadedLevelName { get { return levelName; } }
        public static int loadedLevel { get { return levels.IndexOf(levelName); } }
        public static string persistentDataPath { get { return Folder("files"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }
        public static string dataPath { get { return Resources.AssetsRoot; } }
        public static string streamingAssetsPath { get { return Path.Combine(Resources.AssetsRoot ?? "", "StreamingAssets"); } }

        static string Folder(string name)
        {
            string dir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.File)), Path.GetFileNameWithoutExtension(PlayerPrefs.File) + "-" + name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The level changes at the end of the frame (see EngineHost.Frame).
        public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }
        public static void LoadLevel(int index) { LoadLevel(index < levels.Count ? levels[index] : index.ToString()); }
        /// <summary>
        /// This hands back an operation that is already done, unlike Unity, where isDone stays
        /// false until the load finishes; the level still changes only at the end of the frame.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation { isDone = true }; }

        // Destroys every root object not kept by DontDestroyOnLoad, then instantiates Resources "Scenes/<name>" if such a prefab exists.
        internal static void FinishLoad()
        {
            string name = EngineHost.pendingLevel;
            EngineHost.pendingLevel = null;
            foreach (GameObject r in EngineHost.roots.ToArray()) if (!r.keep) EngineHost.DestroyNow(r);
            SetLevel(name);
            Resources.InstantiateScene("Scenes/" + name, false);
        }

        internal static void SetLevel(string name)
        {
            levelName = name;
            if (!levels.Contains(name)) levels.Add(name);
            EngineHost.levelStart = Time.time;
        }

        public static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            EngineHost.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// This records the URL and logs it rather than opening it, unlike Unity, which opens it in
        /// the browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedURL = url; Debug.Log("OpenURL: " + url); }

        internal static void Reset() { levelName = ""; levels.Clear(); targetFrameRate = -1; }
    }
}
