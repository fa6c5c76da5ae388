// Stand-in for the Unity player (engine not available): owns the scene, runs the frame loop (fixed 1/60 s frames), taps objects and prints the screen for host/ and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class Invoker { internal MonoBehaviour owner; internal string method; internal float at, repeat; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invoker> invokes = new List<Invoker>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static string pendingLevel;
        internal static float levelStart, fixedAccum;

        // Log and LogWarning go nowhere when Quiet (also set by environment variable GAME_QUIET=1); errors when QuietErrors.
        public static bool Quiet = Environment.GetEnvironmentVariable("GAME_QUIET") == "1";
        public static bool QuietErrors;
        // Exceptions thrown by game code inside messages, invokes and coroutines (logged, the loop goes on).
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }
        // The last page Application.OpenURL handed to the device's browser.
        public static string OpenedURL { get; internal set; }

        internal static void ReportException(Exception e)
        {
            lock (Errors) Errors.Add(e.ToString());
            Debug.LogException(e);
        }

        // Destroys everything (no messages), sets time to 0 and reads PlayerPrefs from prefsFile (null: GAME_PREFS or the default file).
        public static void Reset(string prefsFile = null)
        {
            foreach (GameObject g in AllSceneObjects().ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            roots.Clear(); live.Clear(); routines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            pendingLevel = null; levelStart = fixedAccum = 0f;
            Errors.Clear(); QuitRequested = false; OpenedURL = null;
            Time.Reset();
            Resources.Reset();
            Application.Reset();
            Input.Reset();
            PlayerPrefs.Open(prefsFile);
        }

        // Instantiates the prefab at Resources path resourcePath as the first scene's content (see Resources.cs) and names the level after it.
        public static void LoadScene(string resourcePath)
        {
            Application.SetLevel(resourcePath.Substring(resourcePath.LastIndexOf('/') + 1));
            Resources.InstantiateScene(resourcePath);
        }

        public static void Frame()
        {
            Time.frames++;
            Time.unscaledTime += Time.Frame;
            Time.scaledTime += Time.Frame * Time.scale;
           
            RunStarts();
            fixedAccum += Time.Frame * Time.scale;
            while (fixedAccum >= Time.Frame - 1e-6f)
            {
                fixedAccum -= Time.Frame;
                Time.inFixed = true;
                try { Broadcast("FixedUpdate"); Physics2D.FixedStep(); }
                catch (Exception e) { ReportException(e); }
                finally { Time.inFixed = false; }
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunRoutines(false);
            Broadcast("LateUpdate");
            RunDestroys(); // as Unity: destroyed before rendering, so before WaitForEndOfFrame resumes
            RunRoutines(true);
            RunDestroys();
            if (pendingLevel != null) Application.FinishLoad();
            FrameEnded?.Invoke();
        }

        // For other stand-ins that keep per-frame state (input presses and the like).
        internal static event Action FrameEnded;

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / Time.Frame);
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        // Runs frames until condition holds (true) or maxSeconds of frames have run (false).
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int n = (int)Math.Round(maxSeconds / Time.Frame);
            for (int i = 0; i < n; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        // A tap as NGUI's UICamera gives it: OnPress(true), OnPress(false), OnClick. False if no active object has that name or path.
        public static bool Tap(string nameOrPath)
        {
            GameObject g = FindActive(nameOrPath);
            if (g == null) return false;
            g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }
        public static bool Press(string nameOrPath)
        {
            GameObject g = FindActive(nameOrPath);
            g?.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            return g != null;
        }
        public static bool Release(string nameOrPath)
        {
            GameObject g = FindActive(nameOrPath);
            g?.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            return g != null;
        }

        // A device key held down (true) or let go (false), seen by the game from the next frame (the Android back key is Escape).
        public static void Key(KeyCode key, bool down) { Input.SetKey(key, down); }

        // The active object with that name, or at that path ("Panel/Button"; a leading '/' starts at a root object). A name or
        // path segment "Row#2" is the second shown object of that name among its siblings, as the screen dump marks it ("Row" is any).
        public static GameObject FindActive(string nameOrPath)
        {
            return AllSceneObjects().FirstOrDefault(g => g.activeInHierarchy && PathMatches(g, nameOrPath));
        }

        // The active objects as an indented tree, each with the ScreenText() of its enabled components.
        public static string Screen()
        {
            var sb = new StringBuilder();
            Dump(roots, 0, sb);
            return sb.ToString();
        }

        // The shown ones of these siblings, the second and later of a name marked with their place ("Row#2").
        static void Dump(IEnumerable<GameObject> siblings, int depth, StringBuilder sb)
        {
            var places = new Dictionary<string, int>();
            foreach (GameObject g in siblings.ToArray())
            {
                if (g.destroyed || !g.activeSelf) continue;
                places.TryGetValue(g.name, out int place);
                places[g.name] = ++place;
                Dump(g, place, depth, sb);
            }
        }

        static void Dump(GameObject g, int place, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(g.name);
            if (place > 1) sb.Append('#').Append(place);
            foreach (Component c in g.components)
            {
                if (c.destroyed || !c.IsEnabled) continue;
                string text = c.ScreenText();
                if (text != null) sb.Append(" [").Append(text).Append(']');
            }
            sb.Append('\n');
            if (g.tf.children.Count > 0) Dump(g.tf.children.Select(t => t.gameObject), depth + 1, sb);
        }

        internal static bool PathMatches(GameObject g, string path)
        {
            if (g.name == path) return true; // a name holding '/' (the game names banners after their addresses)
            bool anchored = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            Transform t = g.tf;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || !SegmentMatches(t.gameObject, parts[i])) return false;
                t = t.parentTf;
            }
            return !anchored || t == null;
        }

        static bool SegmentMatches(GameObject g, string segment)
        {
            if (g.name == segment) return true;
            int hash = segment.LastIndexOf('#');
            return hash > 0 && g.name == segment.Substring(0, hash) && int.TryParse(segment.Substring(hash + 1), out int n) && Place(g) == n;
        }

        // 1 for the first shown (not destroyed, active) object of its name among its siblings, 2 for the second ...
        static int Place(GameObject g)
        {
            IEnumerable<GameObject> siblings = g.tf.parentTf == null ? roots : g.tf.parentTf.children.Select(t => t.gameObject);
            return 1 + siblings.TakeWhile(s => !ReferenceEquals(s, g)).Count(s => !s.destroyed && s.activeSelf && s.name == g.name);
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject r in roots.ToArray())
                if (!r.destroyed)
                    foreach (GameObject g in r.SelfAndDescendants(true)) if (!g.destroyed) yield return g;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type found)) return found;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                    found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name);
                    if (found != null) break;
                }
                return types[name] = found;
            }
        }

        internal static int Stamp(bool end) { return Time.frames * 2 + (end ? 1 : 0); }

        static bool Runs(Component c) { return !c.destroyed && c.awoken && c.IsEnabled && c.go.activeInHierarchy; }

        static void RunStarts()
        {
            foreach (Component c in live.ToArray())
                if (!c.started && Runs(c)) { c.started = true; Messages.Call(c, "Start", null, false); }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in live.ToArray())
                if (c.started && Messages.Has(c.GetType(), message) && Runs(c)) Messages.Call(c, message, null, false);
        }

        // Sends a message to every component of every active object (OnApplicationPause and the like).
        public static void SendToAll(string message, object arg = null)
        {
            foreach (Component c in live.ToArray()) if (Runs(c)) Messages.Call(c, message, arg ?? Messages.NoArg, true);
        }

        // The application going to the background (true) or coming back (false): OnApplicationPause and OnApplicationFocus.
        public static void Pause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
            SendToAll("OnApplicationFocus", !paused);
        }

        static void RunInvokes()
        {
            foreach (Invoker i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at - 1e-5f) continue;
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                System.Reflection.MethodInfo m = Messages.Find(i.owner.GetType(), i.method, Messages.NoArg);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Messages.Invoke(i.owner, m, Messages.NoArg);
            }
        }

        static void RunRoutines(bool end)
        {
            int now = Stamp(end);
            for (bool progress = true; progress;)
            {
                progress = false;
                foreach (Coroutine c in routines.ToArray())
                {
                    if (c.done || c.owner.destroyed) { c.done = true; routines.Remove(c); continue; }
                    if (!c.Ready(end, now)) continue;
                    c.Step(now);
                    progress = true;
                    if (c.done) routines.Remove(c);
                }
            }
        }

        internal static void StopRoutines(Component owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in routines.ToArray())
                if (c.owner == (object)owner && (which == null || which(c))) { c.done = true; routines.Remove(c); }
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = pendingDestroys.Where(p => Time.time >= p.Value - 1e-5f).ToList();
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => due.Contains(p));
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) g.Deactivate();
                foreach (GameObject d in g.SelfAndDescendants(true).ToList())
                    foreach (Component c in d.components.ToArray()) Kill(c, false);
                foreach (GameObject d in g.SelfAndDescendants(true).ToList()) d.destroyed = true;
                if (g.tf.parentTf != null) g.tf.parentTf.children.Remove(g.tf); else roots.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c) Kill(c, true);
            else o.destroyed = true;
        }

        static void Kill(Component c, bool disable)
        {
            if (c.destroyed) return;
            if (disable && c.awoken && c.IsEnabled && c.go.activeInHierarchy) Messages.Call(c, "OnDisable", null, false);
            if (c.awoken) Messages.Call(c, "OnDestroy", null, false);
            c.destroyed = true;
            if (!(c is Transform)) c.go.components.Remove(c);
            live.Remove(c);
            StopRoutines(c, null);
            invokes.RemoveAll(i => i.owner == (object)c);
        }
    }
}
