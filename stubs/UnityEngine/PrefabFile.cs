// Part of the Unity engine stand-in (not the engine): a prefab, which the engine saves as an asset,
// read from a plain data file "<path>.prefab" under a Resources/ folder (Resources.Load). The file is
// JSON, one object a node:
//
//     { "name": "popwindow", "active": true,
//       "components": { "UIPanel": { "depth": 10 }, "GKWindow": { "panel": "@", "head": "@Head" } },
//       "children": [ { "name": "Head", "components": { "GKHead": { "lblTitle": "@Head/Title" } } } ] }
//
// "components" are added in order (those that a [RequireComponent] adds are filled, not added again),
// each with the values of its serialized fields (public or [SerializeField]), as JsonFields reads
// them. In a field of an engine object's type, "@" is the root, "@A/B" the object at that path below
// it, ":Type" after either names the component (else the field's type chooses: GameObject, also
// for a field of type Object such as an EventDelegate parameter's, or that component); any other
// string is another asset by its Resources path. "active" is true unless said, and so is a
// behaviour's "enabled" among its values. A node's "layer" (by name) and "tag" are set where said.
// The loaded prefab is an asset: outside the scene, never awake; Object.Instantiate copies it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            Dictionary<string, object> root = JsonFields.Parse(File.ReadAllText(file)) as Dictionary<string, object>;
            if (root == null) throw new FormatException("JSON object expected");
            List<KeyValuePair<Component, Dictionary<string, object>>> filled = new List<KeyValuePair<Component, Dictionary<string, object>>>();
            GameObject go = Node(root, null, filled);
            Func<string, Type, Object> objects = (value, type) => Reference(go, value, type);
            foreach (KeyValuePair<Component, Dictionary<string, object>> c in filled) JsonFields.Fill(c.Key, c.Value, objects);
            return go;
        }

        static GameObject Node(Dictionary<string, object> node, Transform parent, List<KeyValuePair<Component, Dictionary<string, object>>> filled)
        {
            object value;
            GameObject go = new GameObject(node.TryGetValue("name", out value) ? (string)value : "GameObject");
            EngineLoop.Unregister(go);
            go.m_IsAsset = true;
            if (node.TryGetValue("layer", out value)) go.layer = LayerMask.NameToLayer((string)value);
            if (node.TryGetValue("tag", out value)) go.tag = (string)value;
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            if (node.TryGetValue("components", out value))
            {
                foreach (KeyValuePair<string, object> c in (Dictionary<string, object>)value)
                {
                    Type type = FindType(c.Key);
                    Component component = go.GetComponent(type);
                    if (component == null || component.GetType() != type) component = go.AddComponent(type);
                    object enabled;
                    if (component is Behaviour && ((Dictionary<string, object>)c.Value).TryGetValue("enabled", out enabled))
                        ((Behaviour)component).m_Enabled = (bool)enabled;
                    filled.Add(new KeyValuePair<Component, Dictionary<string, object>>(component, (Dictionary<string, object>)c.Value));
                }
            }
            if (node.TryGetValue("children", out value))
                foreach (object child in (List<object>)value) Node((Dictionary<string, object>)child, go.m_Transform, filled);
            go.m_ActiveSelf = !node.TryGetValue("active", out value) || (bool)value;
            return go;
        }

        // "@path:Type" inside the prefab, or another asset by its Resources path.
        static Object Reference(GameObject root, string value, Type type)
        {
            if (!value.StartsWith("@")) return Resources.Load(value, type);
            string path = value.Substring(1);
            int colon = path.IndexOf(':');
            if (colon >= 0)
            {
                type = FindType(path.Substring(colon + 1));
                path = path.Substring(0, colon);
            }
            Transform t = path.Length == 0 ? root.m_Transform : root.m_Transform.Find(path);
            if (t == null) throw new FormatException("No object " + value + " in prefab " + root.name);
            if (type == typeof(GameObject) || type == typeof(Object)) return t.m_GameObject;
            Component c = t.m_GameObject.GetComponent(type);
            if (c == null) throw new FormatException("No " + type.Name + " on " + value + " in prefab " + root.name);
            return c;
        }

        // A component type by its full name in the loaded assemblies, the engine's by its short name too.
        static Type FindType(string name)
        {
            Type type;
            if (s_Types.TryGetValue(name, out type)) return type;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                if (type != null) break;
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new FormatException("No component type " + name);
            s_Types[name] = type;
            return type;
        }
    }
}
