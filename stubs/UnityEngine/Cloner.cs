// Stand-in for Unity's object cloning (engine not available): Instantiate copies a GameObject tree and its components' serialized fields, remapping references inside the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsStandIn(Type t) { return t.Assembly == typeof(Object).Assembly; }
        static bool IsCore(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object); }

        // Serialized fields as Unity sees them (public or [SerializeField], not static, readonly or [NonSerialized]);
        // for the stand-ins' own component types every instance field but [NonSerialized] ones is their kept state.
        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        internal static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Flags))
                        if (IsStandIn(t) && typeof(Object).IsAssignableFrom(type) ? !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute), false) : Serialized(f)) list.Add(f);
                return fieldCache[type] = list.ToArray();
            }
        }

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static GameObject CloneTree(GameObject src, Transform parent, Vector3? position, Quaternion? rotation, bool asset = false)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneNode(src, parent, map, true, asset);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in Fields(from.GetType()))
                    {
                        object v = Value(f.GetValue(from), map, 0);
                        if (v != Skip) f.SetValue(pair.Value, v);
                    }
            if (position.HasValue) root.tf.position = position.Value;
            if (rotation.HasValue) root.tf.rotation = rotation.Value;
            root.activeSelfFlag = src.activeSelfFlag;
            if (!asset && root.activeInHierarchy) root.Activate();
            return root;
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<object, object> map, bool isRoot, bool asset)
        {
            var g = new GameObject(src.name, asset) { layer = src.layer, tag = src.tag };
            g.activeSelfFlag = !isRoot && src.activeSelfFlag;
            map[src] = g;
            map[src.tf] = g.tf;
            if (parent != null) g.tf.SetParent(parent, false);
            g.tf.localPosition = src.tf.localPosition;
            g.tf.localRotation = src.tf.localRotation;
            g.tf.localScale = src.tf.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = g.AddInternal(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuiet(b.enabled);
                map[c] = copy;
            }
            foreach (Transform child in src.tf.children)
                if (!child.destroyed) CloneNode(child.gameObject, g.tf, map, false, asset);
            return g;
        }

        // A field value for the copy: references into the cloned tree are remapped, arrays, lists and
        // [Serializable] classes are copied, other references (dictionaries and the like) are skipped.
        static object Value(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            // Every value type is copied as it is, and references inside a struct are shared
            // rather than remapped; Unity copies a custom struct only if it is [Serializable], and
            // remaps Object references inside it.
            if (t.IsValueType || v is string) return v;
            // Past depth 7 the value is skipped, and the copy keeps what it already holds (null in
            // a list); Unity's serializer allows nesting up to 10 levels.
            if (depth > 7) return Skip;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = Value(a.GetValue(i), map, depth + 1); if (e != Skip) copy.SetValue(e, i); }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object x = Value(e, map, depth + 1); list.Add(x == Skip ? null : x); }
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(v is IEnumerable))
            {
                object copy = Create(t);
                foreach (FieldInfo f in Fields(t)) { object x = Value(f.GetValue(v), map, depth + 1); if (x != Skip) f.SetValue(copy, x); }
                return copy;
            }
            return Skip;
        }
    }
}
