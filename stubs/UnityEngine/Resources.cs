// Stand-in for the Unity engine's Resources (not the engine): loads by path (no extension) from the
// Resources/ folders in EngineLoop.ResourceFolders. Text and binary files load as TextAsset, a JSON
// file as a ScriptableObject, a .prefab file as a prefab (PrefabFile: a GameObject, or the component
// asked for on its root), .png/.jpg files as Texture2D, .wav files as AudioClip. Art that the
// tree doesn't hold (Texture2D, Material, Font, AudioClip, an atlas...) loads as a blank placeholder,
// never null; a missing prefab (GameObject) or data file is null, as the engine answers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            Object loaded;
            if (s_Loaded.TryGetValue(key, out loaded) && loaded != null) return loaded;
            loaded = LoadFile(path, systemTypeInstance) ?? Placeholder(path, systemTypeInstance);
            if (loaded != null) s_Loaded[key] = loaded;
            return loaded;
        }

        static string FindFile(string path, Func<string, bool> extensionFits)
        {
            string rel = path.Replace('\\', '/').TrimStart('/');
            string dir = Path.GetDirectoryName(rel) ?? "";
            string file = Path.GetFileName(rel);
            foreach (string root in EngineLoop.ResourceFolders)
            {
                string d = Path.Combine(root, dir);
                if (!Directory.Exists(d)) continue;
                foreach (string f in Directory.GetFiles(d))
                    if (Path.GetFileNameWithoutExtension(f) == file && extensionFits(Path.GetExtension(f).ToLowerInvariant())) return f;
            }
            return null;
        }

        static Object LoadFile(string path, Type type)
        {
            string file;
            if (type.IsAssignableFrom(typeof(TextAsset)) && (file = FindFile(path, e => Array.IndexOf(s_TextExtensions, e) >= 0)) != null)
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject)
                && (file = FindFile(path, e => e == ".json" || e == ".asset")) != null)
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                try
                {
                    JsonFields.Overwrite(File.ReadAllText(file), so);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException
                    || e is OverflowException || e is IndexOutOfRangeException)
                {
                    Debug.LogError("Resources.Load " + path + ": " + e.Message);
                    return null;
                }
                so.name = Path.GetFileName(path);
                return so;
            }
            if (type.IsAssignableFrom(typeof(GameObject)) && (file = FindFile(path, e => e == ".prefab")) != null)
                return PrefabFile.Load(file);
            if (typeof(Component).IsAssignableFrom(type) && FindFile(path, e => e == ".prefab") != null)
            {
                GameObject prefab = (GameObject)Load(path, typeof(GameObject));
                return prefab != null ? prefab.GetComponent(type) : null;
            }
            if (type == typeof(AudioClip) && (file = FindFile(path, e => e == ".wav")) != null)
                return new AudioClip { name = Path.GetFileName(path), length = AudioClip.WavLength(File.ReadAllBytes(file)) };
            if (type.IsAssignableFrom(typeof(Texture2D)) && (file = FindFile(path, e => e == ".png" || e == ".jpg" || e == ".jpeg")) != null)
            {
                Texture2D tex = new Texture2D(4, 4) { name = Path.GetFileName(path) };
                tex.LoadImage(File.ReadAllBytes(file));
                return tex;
            }
            return null;
        }

        // Blank art where the tree holds none.
        internal static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || typeof(Texture).IsAssignableFrom(type) && type.IsAssignableFrom(typeof(Texture2D)))
                return new Texture2D(4, 4) { name = name };
            if (type == typeof(Material))
                return new Material(Shader.Find("Unlit/Texture")) { name = name };
            if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(TextAsset) || type.IsAbstract
                || typeof(ScriptableObject).IsAssignableFrom(type))
                return null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go.m_DontDestroyOnLoad = true;
                go.SetActive(false);
                return go.AddComponent(type);
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Only the cache entries holding this object are dropped, so it stays usable and a
            // later Load builds a new one; Unity instead frees the asset's loaded data and rejects
            // a GameObject or component.
            foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(s_Loaded))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_Loaded.Remove(kv.Key);
        }

        // Forgets the loaded assets; done on the next frame.
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // Every cached entry is cleared, whether still in use or not, so a later Load of an
            // asset still held elsewhere builds a new object; Unity keeps referenced assets and
            // hands back the same one.
            op.m_Work = () => s_Loaded.Clear();
            EngineLoop.AddOperation(op);
            return op;
        }
    }
}
