// Stand-in for UnityEngine.PlayerPrefs (engine not available): kept in a JSON file named by GAME_PREFS (default ~/.game-prefs.json), written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static string File { get { if (file == null) Open(null); return file; } }

        internal static void Open(string path)
        {
            file = path ?? Environment.GetEnvironmentVariable("GAME_PREFS")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-prefs.json");
            values.Clear();
            if (!System.IO.File.Exists(file)) return;
            string text = System.IO.File.ReadAllText(file);
            if (text.Trim().Length == 0) return;
            foreach (var p in JObject.Parse(text).Properties())
                values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>()
                    : p.Value.Type == JTokenType.Float ? p.Value.Value<float>() : (object)p.Value.Value<string>();
        }

        public static void Save()
        {
            var o = new JObject();
            foreach (var kv in values) o[kv.Key] = JToken.FromObject(kv.Value);
            string dir = Path.GetDirectoryName(Path.GetFullPath(File));
            Directory.CreateDirectory(dir);
            System.IO.File.WriteAllText(file, o.ToString(Formatting.Indented));
        }

        static void Set(string key, object value) { if (file == null) Open(null); values[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) { if (file == null) Open(null); return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { if (file == null) Open(null); return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (file == null) Open(null); if (values.Remove(key)) Save(); }
        public static void DeleteAll() { if (file == null) Open(null); values.Clear(); Save(); }
    }
}
