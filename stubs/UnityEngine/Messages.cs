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

        // With a value: a method taking it, else one taking nothing. Without: one taking nothing, else
        // one taking a reference (given null).
        static MethodInfo Pick(MethodInfo[] methods, object value, bool noArguments, out object[] args)
        {
            args = null;
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) none = none ?? m;
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) one = one ?? m;
            }
            if (noArguments) return none;
            if (one != null && (value != null || none == null))
            {
                args = new object[] { value };
                return one;
            }
            return none;
        }

        // Calls the engine's message (Awake, Update...) or an Invoke target: a method taking nothing.
        // Exceptions are logged as the engine logs them.
        internal static bool Call(object target, string name)
        {
            CallReturning(target, name, null, true, out bool called);
            return called;
        }

        // Start, which may be a coroutine: what it returns.
        internal static object CallStart(object target)
        {
            return CallReturning(target, "Start", null, true, out bool called);
        }

        // SendMessage and StartCoroutine by name: the method may take the value.
        internal static bool Send(object target, string name, object value)
        {
            CallReturning(target, name, value, false, out bool called);
            return called;
        }

        internal static object CallReturning(object target, string name, object value)
        {
            return CallReturning(target, name, value, false, out bool called);
        }

        static object CallReturning(object target, string name, object value, bool noArguments, out bool called)
        {
            object[] args;
            MethodInfo m = Pick(Find(target.GetType(), name), value, noArguments, out args);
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
                received |= Send(c, name, value);
            }
            return received;
        }
    }
}
