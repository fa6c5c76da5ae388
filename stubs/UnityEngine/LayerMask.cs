// Stand-in for UnityEngine.LayerMask and the project's layer settings (engine not available): layer names and the
// 2D collision matrix come from Assets/ProjectSettings/Layers.json under the assets root.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct LayerMask
    {
        static string[] names;
        static readonly bool[,] ignore = new bool[32, 32];
        /// <summary>
        /// A null or empty name matches the first unnamed slot (3 with the built-in names), where
        /// Unity gives -1.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName ?? ""); }

        // {"layers": ["Default", ...] (index = layer), "ignoreCollisions": [["A", "B"], ...]}; no file: Unity's built-in layers.
        static string[] Names
        {
            get
            {
                if (names != null) return names;
                string[] n = new string[32];
                for (int i = 0; i < 32; i++) n[i] = "";
                n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
                string file = Resources.AssetsRoot == null ? null : Path.Combine(Resources.AssetsRoot, "Assets", "ProjectSettings", "Layers.json");
                if (file != null && File.Exists(file))
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        JsonElement root = doc.RootElement, e;
                        if (root.TryGetProperty("layers", out e))
                        {
                            int i = 0;
                            foreach (JsonElement l in e.EnumerateArray()) if (i < 32) n[i++] = l.GetString() ?? "";
                        }
                        names = n;
                        if (root.TryGetProperty("ignoreCollisions", out e))
                            foreach (JsonElement p in e.EnumerateArray())
                                SetIgnore(NameToLayer(p[0].GetString()), NameToLayer(p[1].GetString()), true);
                    }
                }
                return names = n;
            }
        }

        internal static void SetIgnore(int a, int b, bool value)
        {
            if (a < 0 || a > 31 || b < 0 || b > 31) throw new ArgumentException("layer numbers must be between 0 and 31");
            ignore[a, b] = ignore[b, a] = value;
        }
        internal static bool Ignores(int a, int b) { string[] loaded = Names; return a >= 0 && a < 32 && b >= 0 && b < 32 && ignore[a, b]; }
    }
}
