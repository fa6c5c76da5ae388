// Stand-in for UnityEngine.Input, GUI and GUILayout (engine not available): keys are what the host set (no keyboard, no
// touches), immediate-mode GUI draws nothing and no button is ever pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Escape = 27, Space = 32, A = 97, D = 100, L = 108, S = 115, W = 119 }

    public sealed class Input
    {
        // Key -> (held, frame of the last change: the frame that follows the host's call).
        static readonly Dictionary<KeyCode, KeyValuePair<bool, int>> keys = new Dictionary<KeyCode, KeyValuePair<bool, int>>();

        internal static void SetKey(KeyCode key, bool down)
        {
            if (GetKey(key) != down) keys[key] = new KeyValuePair<bool, int>(down, Time.frameCount + 1);
        }
        internal static void Reset() { keys.Clear(); }

        public static bool GetKey(KeyCode key) { return keys.TryGetValue(key, out var k) && k.Key; }
        public static bool GetKeyDown(KeyCode key) { return keys.TryGetValue(key, out var k) && k.Key && k.Value == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return keys.TryGetValue(key, out var k) && !k.Key && k.Value == Time.frameCount; }
        public static int touchCount { get { return 0; } }
        // A device lying flat, screen up.
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
    }

    public class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Label(string text) { }
        public static bool Button(string text) { return false; }
        public static string TextField(string text) { return text; }
    }
}
