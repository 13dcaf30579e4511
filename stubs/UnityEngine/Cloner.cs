// Part of the Unity engine stand-in (not the engine): the copying behind Object.Instantiate. A
// GameObject hierarchy is copied with its components; a component's serialized fields (public or
// [SerializeField], and every field of the engine's own components) are copied, references into the
// copied hierarchy pointing into the copy, lists, arrays and [Serializable] classes copied deeply.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // An asset copied on its own: a material with its own values, a texture with its own pixels, a
        // data object with its saved fields copied deeply.
        internal static Object CloneObject(Object original)
        {
            Material material = original as Material;
            if (material != null) return new Material(material);
            ScriptableObject data = original as ScriptableObject;
            if (data != null)
            {
                ScriptableObject so = ScriptableObject.CreateInstance(data.GetType());
                CopyFields(data, so, new Dictionary<Object, Object>(ReferenceComparer.Instance));
                return so;
            }
            Object copy = (Object)original.ShallowCopy();
            copy.m_Destroyed = false;
            Texture2D tex = copy as Texture2D;
            if (tex != null && tex.m_Pixels != null) tex.m_Pixels = (Color32[])tex.m_Pixels.Clone();
            return copy;
        }

        // parent: a scene's prefab instance (EngineLoop.PlacePrefab), which keeps the prefab's name.
        internal static Dictionary<Object, Object> CloneHierarchy(GameObject root, Transform parent = null)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyNode(root, parent, map, pairs);
            if (parent == null) copy.name = root.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            if (copy.activeInHierarchy) EngineLoop.HierarchyActiveChanged(copy, true);
            return map;
        }

        static GameObject CopyNode(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Transform st = source.m_Transform;
            Transform t = new Transform();
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            GameObject go = new GameObject(t, source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.m_Components)
            {
                if (c == st || c.m_Destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = go;
                Behaviour b = cc as Behaviour;
                if (b != null) b.m_Enabled = ((Behaviour)c).m_Enabled;
                go.m_Components.Add(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.m_Children.ToArray())
                CopyNode(child.m_GameObject, t, map, pairs);
            return go;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(System.Object);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool engineOwn = t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (engineOwn || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
            }
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            CopyFields(source, target, map, 0);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                object value;
                if (Convert(f.GetValue(source), f.FieldType, map, depth, out value)) f.SetValue(target, value);
            }
        }

        // Types the engine saves with an object: plain values, engine objects, the engine's structs,
        // [Serializable] classes and structs of the game, and arrays and lists of those.
        static bool Serializable(Type t, bool inContainer)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !inContainer && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !inContainer && Serializable(t.GetGenericArguments()[0], true);
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
        }

        // False where the engine would not save the field: the copy keeps its own value.
        static bool Convert(object value, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (!Serializable(declared, false) || depth > 7) return false;
            if (value == null) return true;
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped)) result = mapped;
                return true;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return true;
            Array array = value as Array;
            if (array != null)
            {
                Type et = type.GetElementType();
                Array copy = Array.CreateInstance(et, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object e;
                    if (Convert(array.GetValue(i), et, map, depth + 1, out e)) copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            IList list = value as IList;
            if (list != null)
            {
                Type et = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    object e;
                    copy.Add(Convert(item, et, map, depth + 1, out e) ? e : null);
                }
                result = copy;
                return true;
            }
            if (type.Assembly == typeof(Object).Assembly && type.IsValueType) return true;
            // The copy is built from the value's runtime type, so a subclass held in a field of
            // its base type keeps its subclass and extra fields. Unity's serialization, without
            // SerializeReference, stores such a field as its declared type only.
            object fresh = Activator.CreateInstance(type, true);
            CopyFields(value, fresh, map, depth + 1);
            result = fresh;
            return true;
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }

            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
