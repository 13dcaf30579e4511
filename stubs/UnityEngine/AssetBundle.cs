// Stand-in for the Unity engine's AssetBundle (not the engine): a package of the engine's assets. Its
// format is the engine's own and can't be read here: a bundle keeps the bytes it came from, and the
// assets taken from it are the blank placeholders that Resources gives for art the tree doesn't hold
// (null for a prefab).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal readonly byte[] m_Bytes;
        readonly List<Object> m_Loaded = new List<Object>();

        internal AssetBundle(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        // Null without data, as the engine answers.
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return binary == null || binary.Length == 0 ? null : new AssetBundle(binary);
        }

        public Object LoadAsset(string name, Type type)
        {
            Object asset = Resources.Placeholder(name, type);
            if (asset != null) m_Loaded.Add(asset);
            return asset;
        }

        // Frees the bundle; with unloadAllLoadedObjects the assets taken from it go as well.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Loaded) Object.DestroyImmediate(o);
            m_Loaded.Clear();
            m_Destroyed = true;
        }
    }
}
