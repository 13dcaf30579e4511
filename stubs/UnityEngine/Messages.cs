// Part of the Unity engine stand-in (not the engine): finds and calls a script's methods by name, as
// the engine calls Awake, Update, Invoke and SendMessage targets (private ones included).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(key, out found)) return found;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                if (list.Count > 0) break;
            }
            found = list.ToArray();
            lock (s_Cache)
            {
                s_Cache[key] = found;
            }
            return found;
        }

        static MethodInfo Pick(MethodInfo[] methods, object value, out object[] args)
        {
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    args = new object[] { value };
                    return m;
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    args = null;
                    return m;
                }
            }
            args = null;
            return null;
        }

        internal static bool Has(object target, string name)
        {
            return Find(target.GetType(), name).Length > 0;
        }

        // Calls the method if the script has it; exceptions are logged as the engine logs them.
        internal static bool Call(object target, string name, object value = null)
        {
            CallReturning(target, name, value, out bool called);
            return called;
        }

        internal static object CallReturning(object target, string name, object value)
        {
            return CallReturning(target, name, value, out bool called);
        }

        static object CallReturning(object target, string name, object value, out bool called)
        {
            object[] args;
            MethodInfo m = Pick(Find(target.GetType(), name), value, out args);
            called = m != null;
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // SendMessage: every script of an active GameObject that has the method gets the call.
        internal static bool SendTo(GameObject go, string name, object value)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                received |= Call(c, name, value);
            }
            return received;
        }
    }
}
