// Stand-in for UnityEngine.Resources and TextAsset (engine not available): prefabs, texts and blank art read from plain files under Assets/Resources.
//
// Prefab data format (file "<path>.prefab" under Assets/Resources/, or "<asset>.prefab" in Assets/Bundles/<bundle>/), JSON:
//   { "name": "Panel",                     object name (default: the file name)
//     "active": true, "layer": 5, "tag": "Untagged",          layer: number or layer name
//     "position": [x, y, z], "rotation": [x, y, z], "scale": [x, y, z],   local; rotation in Euler degrees
//     "components": [ "BoxCollider2D",      a type name alone, or an object:
//        { "type": "UILabel", "enabled": true, "text": "Hi", "color": [1, 1, 1, 1] } ],
//     "children": [ { ...same form... }, { "prefab": "UI/Button", "name": "Close", ... } ] }
// A child with "prefab" is a copy of that Resources prefab; the other keys given there override its root's.
// Component keys other than "type"/"enabled" set fields or settable properties (any visibility, base classes too):
//   numbers, strings, bools; enums by name or number; structs as an array of their fields in order
//   (Vector3 [x, y, z], Color [r, g, b, a], Rect [x, y, width, height]) or an object by field name;
//   arrays and lists as JSON arrays; [Serializable] classes as objects;
//   {"ref": "a/b"}: the object at that path under the prefab root ("" is the root) or its component of the field's type;
//   {"asset": "path"}: another asset (Resources.Load(path, fieldType); in a bundle, the bundle's asset first).
// Serialized fields of the game's components (public or [SerializeField], not [HideInInspector]) of a GameObject or
// Component type that the data leaves unset get a blank child named after the field carrying that component;
// unset arrays and lists become empty, strings "", [Serializable] class fields new instances, as Unity's loader does.
// Texts (.txt .json .xml .bytes .csv) load as TextAsset; other files by extension (.wav .ogg .mp3: AudioClip;
// .png .jpg: Texture2D; .shader, .mat, .ttf) or any asset of a type asked for that is not there load as blank objects.
// A scene (EngineHost.LoadScene(path); Application.LoadLevel(name) loads "Scenes/<name>" if it exists) is a prefab:
// if its root has no components, its children become the root objects, else the prefab is the one root object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public string text { get { return Decode(data); } }
        internal static string Decode(byte[] b)
        {
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return System.Text.Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    // A place assets come from: the Resources folder or an opened bundle (relative path with extension -> bytes).
    internal abstract class AssetSource
    {
        internal readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal abstract byte[] Read(string relativePath);
        internal abstract IEnumerable<string> Names();

        static readonly string[] TextExts = { ".txt", ".json", ".xml", ".bytes", ".csv" };
        static readonly Dictionary<string, Type> ArtExts = new Dictionary<string, Type>
        {
            { ".wav", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) }, { ".mp3", typeof(AudioClip) },
            { ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".shader", typeof(Shader) },
            { ".mat", typeof(Material) }, { ".ttf", typeof(Font) },
        };

        internal Object Load(string path, Type type, bool blankIfMissing)
        {
            type = type ?? typeof(Object);
            string key = path + "|" + type.FullName;
            if (loaded.TryGetValue(key, out Object found) && !Object.IsNull(found)) return found;
            Object result = null;
            bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            byte[] data;
            if (wantsObject && (data = Read(path + ".prefab")) != null)
            {
                GameObject template = loaded.TryGetValue(path + "|prefab", out Object t) ? (GameObject)t : null;
                if (template == null) loaded[path + "|prefab"] = template = Prefabs.Build(JObject.Parse(TextAsset.Decode(data)), Path.GetFileName(path), this);
                result = type == typeof(Object) || type == typeof(GameObject) ? template : (Object)template.GetComponent(type);
            }
            if (result == null && (type == typeof(Object) || type == typeof(TextAsset)))
                foreach (string ext in TextExts)
                    if ((data = Read(path + ext)) != null) { result = new TextAsset { name = Path.GetFileName(path), data = data }; break; }
            if (result == null)
                foreach (var art in ArtExts)
                    if ((type == typeof(Object) || type.IsAssignableFrom(art.Value)) && Read(path + art.Key) != null) { result = Blank(art.Value, path); break; }
            if (result == null && blankIfMissing && !wantsObject && type != typeof(TextAsset) && !type.IsAbstract && typeof(Object).IsAssignableFrom(type))
                result = Blank(type, path);
            if (result != null) loaded[key] = result;
            return result;
        }

        internal static Object Blank(Type type, string path)
        {
            var o = (Object)Cloner.Create(type);
            if (o.id == 0) o.id = Prefabs.NextId();
            o.name = Path.GetFileName(path);
            return o;
        }

        // Every asset at the top of this source (bundle LoadAll).
        internal Object[] LoadAll(Type type)
        {
            return Names().Select(n => Path.ChangeExtension(n, null)).Distinct()
                .Select(n => Load(n, type, false)).Where(o => o != null && (type == null || type.IsInstanceOfType(o))).ToArray();
        }
    }

    internal sealed class FolderSource : AssetSource
    {
        internal readonly string dir;
        internal FolderSource(string dir) { this.dir = dir; }
        internal override byte[] Read(string relativePath)
        {
            if (dir == null) return null;
            string f = Path.Combine(dir, relativePath);
            return File.Exists(f) ? File.ReadAllBytes(f) : null;
        }
        internal override IEnumerable<string> Names()
        {
            return dir != null && Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(dir, f).Replace('\\', '/')) : new string[0];
        }
    }

    public static class Resources
    {
        static string root;
        static FolderSource folder;

        // The folder holding Assets/Resources: GAME_ASSETS, else the first such folder up from the current directory or the program's.
        internal static string AssetsRoot
        {
            get
            {
                if (root != null) return root;
                string env = Environment.GetEnvironmentVariable("GAME_ASSETS");
                if (!string.IsNullOrEmpty(env)) return root = Path.GetFullPath(env);
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return root = d.FullName;
                return null;
            }
        }

        internal static FolderSource Folder { get { return folder ?? (folder = new FolderSource(AssetsRoot == null ? null : Path.Combine(AssetsRoot, "Assets", "Resources"))); } }

        internal static void Reset() { folder = null; root = null; }

        public static Object Load(string path) { return Folder.Load(path, null, false); }
        public static Object Load(string path, Type systemTypeInstance) { return Folder.Load(path, systemTypeInstance, true); }
        public static T Load<T>(string path) where T : Object { return (T)Folder.Load(path, typeof(T), true); }
        
        // Editor-only loading: a path "Assets/Resources.../x.prefab" is read relative to the assets root.
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (AssetsRoot == null) return null;
            string dir = Path.GetDirectoryName(assetPath), file = Path.GetFileNameWithoutExtension(assetPath);
            return new FolderSource(Path.Combine(AssetsRoot, dir)).Load(file, type == typeof(Object) ? null : type, false);
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject g in EngineHost.AllSceneObjects().Concat(Folder.loaded.Values.OfType<GameObject>().SelectMany(t => t.SelfAndDescendants(true))).Distinct())
            {
                if (type.IsInstanceOfType(g)) list.Add(g);
                list.AddRange(g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            return Object.Typed(type, list);
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { GC.Collect(); return new AsyncOperation { isDone = true }; }

        // Instantiates the scene prefab at path: a root with only a Transform is a holder whose children become root
        // objects; any other prefab becomes one root object. Names stay as in the data.
        internal static void InstantiateScene(string path, bool required = true)
        {
            var scene = Folder.Load(path, typeof(GameObject), false) as GameObject;
            if (scene == null) { if (required) Debug.LogError("Scene not found in Resources: " + path); return; }
            var parts = scene.components.Count == 1 ? scene.tf.children.Select(t => t.gameObject).ToArray() : new[] { scene };
            foreach (GameObject part in parts) Object.Instantiate(part).name = part.name;
        }
    }

    internal static class Prefabs
    {
        static int ids = 1 << 24;
        internal static int NextId() { return ++ids; }
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Builds an inactive template (not in the scene) from prefab data.
        internal static GameObject Build(JObject data, string defaultName, AssetSource source)
        {
            var pending = new List<Action>();
            var set = new List<KeyValuePair<Component, HashSet<string>>>();
            GameObject root = Node(data, defaultName, null, source, pending, set);
            foreach (Action a in pending) a();
            foreach (var s in set) FillDefaults(s.Key, s.Value, 0);
            return root;
        }

        static GameObject Node(JObject data, string defaultName, GameObject parent, AssetSource source, List<Action> pending, List<KeyValuePair<Component, HashSet<string>>> set)
        {
            GameObject g;
            if (data["prefab"] != null)
            {
                var template = (GameObject)source.Load((string)data["prefab"], typeof(GameObject), false);
                if (template == null) throw new FileNotFoundException("prefab not found: " + data["prefab"]);
                g = CopyTemplate(template);
            }
            else g = new GameObject(defaultName, true);
            if (parent != null) g.tf.SetParent(parent.tf, false);
            if (data["name"] != null) g.name = (string)data["name"];
            if (data["active"] != null) g.activeSelfFlag = (bool)data["active"];
            if (data["tag"] != null) g.tag = (string)data["tag"];
            JToken layer = data["layer"];
            if (layer != null) g.layer = layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
            if (data["position"] != null) g.tf.localPosition = (Vector3)Convert(data["position"], typeof(Vector3), null, source);
            if (data["rotation"] != null) g.tf.localEulerAngles = (Vector3)Convert(data["rotation"], typeof(Vector3), null, source);
            if (data["scale"] != null) g.tf.localScale = (Vector3)Convert(data["scale"], typeof(Vector3), null, source);
            foreach (JToken ct in (JArray)data["components"] ?? new JArray())
            {
                string typeName = ct.Type == JTokenType.String ? (string)ct : (string)ct["type"];
                Type type = EngineHost.FindType(typeName) ?? throw new TypeLoadException("prefab component type not found: " + typeName);
                Component c = g.GetComponent(type) is Component have && have.GetType() == type ? have : g.AddInternal(type, false);
                var names = new HashSet<string>();
                if (ct is JObject co)
                    foreach (JProperty p in co.Properties())
                    {
                        if (p.Name == "type") continue;
                        if (p.Name == "enabled") { ((Behaviour)c).SetEnabledQuiet((bool)p.Value); continue; }
                        names.Add(p.Name);
                        pending.Add(() => SetMember(c, p.Name, p.Value, g.tf.root.gameObject, source));
                    }
                if (!Cloner.IsStandIn(type)) set.Add(new KeyValuePair<Component, HashSet<string>>(c, names));
            }
            foreach (JToken child in (JArray)data["children"] ?? new JArray())
                Node((JObject)child, "GameObject", g, source, pending, set);
            return g;
        }

        static GameObject CopyTemplate(GameObject template)
        {
            GameObject copy = Cloner.CloneTree(template, null, null, null, true);
            copy.name = template.name;
            return copy;
        }

        static void SetMember(object target, string name, JToken value, GameObject root, AssetSource source)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root, source)); return; }
                PropertyInfo p = t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root, source)); return; }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        internal static object Convert(JToken v, Type type, GameObject root, AssetSource source)
        {
            if (v == null || v.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (v is JObject o && o["ref"] != null)
            {
                Transform t = ((string)o["ref"]).Trim('/', '.').Length == 0 ? root.tf : root.tf.Find((string)o["ref"]);
                if (t == null) throw new ArgumentException("prefab ref not found: " + o["ref"]);
                return type == typeof(GameObject) ? t.gameObject : type.IsAssignableFrom(typeof(Transform)) ? t : (object)t.gameObject.GetComponent(type);
            }
            if (v is JObject a && a["asset"] != null) return source.Load((string)a["asset"], type, false) ?? Resources.Folder.Load((string)a["asset"], type, true);
            if (type.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(type, (string)v, true) : Enum.ToObject(type, (int)v);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                var items = ((JArray)v).Select(e => Convert(e, et, root, source)).ToArray();
                Array arr = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JToken e in (JArray)v) list.Add(Convert(e, type.GetGenericArguments()[0], root, source));
                return list;
            }
            if (!type.IsPrimitive && type != typeof(string) && type != typeof(decimal) && !typeof(Object).IsAssignableFrom(type) && type != typeof(object))
            {
                object target = Cloner.Create(type);
                if (v is JArray parts)
                {
                    FieldInfo[] fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                    for (int i = 0; i < parts.Count && i < fs.Length; i++) fs[i].SetValue(target, Convert(parts[i], fs[i].FieldType, root, source));
                }
                else foreach (JProperty p in ((JObject)v).Properties()) SetMember(target, p.Name, p.Value, root, source);
                return target;
            }
            return v.ToObject(type);
        }

        // Unity's loader defaults for fields the data left unset, and blank children for unset object fields.
        static void FillDefaults(Component c, HashSet<string> given, int depth)
        {
            foreach (FieldInfo f in Cloner.Fields(c.GetType()))
            {
                if (given.Contains(f.Name) || f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                else if (f.IsDefined(typeof(HideInInspector), false) || depth > 1) continue;
                else if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
                {
                    var child = new GameObject(f.Name, true);
                    child.tf.SetParent(c.transform, false);
                    if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
                    Component blank = ft == typeof(Transform) ? child.tf : child.AddInternal(ft, false);
                    f.SetValue(c, blank);
                    if (!Cloner.IsStandIn(ft) && !(blank is Transform)) FillDefaults(blank, new HashSet<string>(), depth + 1);
                }
                else if (!ft.IsAbstract && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
        }
    }
}
