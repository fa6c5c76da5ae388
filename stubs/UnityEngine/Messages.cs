// Stand-in for the Unity player's message dispatch (engine not available): finds and calls Awake, Update, SendMessage targets and the like by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal static readonly object NoArg = new object();
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo[] All(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                return cache[(type, name)] = list.ToArray();
            }
        }

        // With NoArg: a method without parameters. With a value: one taking it, else one without parameters.
        internal static MethodInfo Find(Type type, string name, object arg)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in All(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                if (arg == NoArg) continue;
                Type pt = ps[0].ParameterType;
                if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg) || (pt.IsPrimitive && arg.GetType().IsPrimitive)) return m;
            }
            return none;
        }

        internal static bool Has(Type type, string name) { return All(type, name).Length > 0; }

        // Calls the method if the component has it; an exception is logged as Unity does and the loop goes on.
        internal static bool Call(Component c, string name, object arg, bool allowArg)
        {
            MethodInfo m = Find(c.GetType(), name, allowArg ? arg : NoArg);
            if (m == null) return false;
            object result = Invoke(c, m, arg);
            if (result is IEnumerator routine && c is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(routine);
            return true;
        }

        internal static object Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) return m.Invoke(c, null);
                if (arg == NoArg) arg = null;
                if (arg != null && ps[0].ParameterType.IsPrimitive && !ps[0].ParameterType.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, ps[0].ParameterType);
                return m.Invoke(c, new[] { arg });
            }
            catch (TargetInvocationException e) { EngineHost.ReportException(e.InnerException ?? e); }
            catch (Exception e) { EngineHost.ReportException(e); }
            return null;
        }
    }
}
