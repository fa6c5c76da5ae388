// Stand-in for UnityEngine.GameObject (engine not available): components, active state (OnEnable/OnDisable down the tree), layers, tags, Find, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Any int is stored as the layer here, while Unity rejects values outside 0 to 31 with an
    /// error.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, keep, asset;
        internal Transform tf;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            asset = asAsset;
            tf = (Transform)AddInternal(typeof(Transform), false);
            if (!asset) EngineHost.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tf; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) { return tag == t; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return !asset && !destroyed && activeSelfFlag && (tf.parentTf == null || tf.parentTf.gameObject.activeInHierarchy); }
        }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate();
            else if (was && !now) Deactivate();
        }

        internal void Activate()
        {
            foreach (Component c in components.ToArray()) if (activeInHierarchy) c.OnBecameActive();
            foreach (Transform child in tf.children.ToArray())
                if (child.gameObject.activeSelfFlag && activeInHierarchy) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray()) c.OnBecameInactive();
            foreach (Transform child in tf.children.ToArray())
                if (child.gameObject.activeSelfFlag) child.gameObject.Deactivate();
        }

        internal Component AddInternal(Type type, bool messages)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a component type");
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddInternal(r.m_Type0, messages);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (!asset) EngineHost.live.Add(c);
            if (messages && activeInHierarchy) c.OnBecameActive();
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddInternal(typeof(T), true); }
        public Component AddComponent(Type componentType) { return AddInternal(componentType, true); }
        public Component AddComponent(string className)
        {
            Type t = EngineHost.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
            return AddInternal(t, true);
        }

        internal static bool Matches(Component c, Type type) { return !c.destroyed && type.IsInstanceOfType(c); }
        internal static bool Matches(Component c, string typeName)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == typeName || t.FullName == typeName) return !c.destroyed;
            return false;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => Matches(c, type)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => Matches(c, type)); }
        public Component[] GetComponents(Type type) { return (Component[])Typed(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), components.Where(c => Matches(c, type))); }
        public T[] GetComponents<T>() { return components.Where(c => Matches(c, typeof(T))).Cast<T>().ToArray(); }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in tf.children.ToArray())
                foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive)) yield return g;
        }

        public Component GetComponentInChildren(Type type)
        {
            return SelfAndDescendants(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return (Component[])Typed(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)));
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tf; t != null; t = t.parentTf)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public void SendMessage(string methodName) { SendMessage(methodName, Messages.NoArg, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, Messages.NoArg, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool got = false;
            foreach (Component c in components.ToArray())
                if (!c.destroyed && Messages.Call(c, methodName, value, true)) got = true;
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, Messages.NoArg, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            for (Transform t = tf; t != null; t = t.parentTf)
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToArray())
                        if (!c.destroyed && Messages.Call(c, methodName, value, true)) got = true;
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is not used, so a message that no object handles is never
            // reported, while Unity logs that error under RequireReceiver.
            foreach (GameObject g in SelfAndDescendants(false).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            return EngineHost.AllSceneObjects().FirstOrDefault(g => g.activeInHierarchy && EngineHost.PathMatches(g, name));
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined just gives null in this stub, while Unity throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineHost.AllSceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.AllSceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }
}
