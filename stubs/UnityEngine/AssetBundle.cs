// Stand-in for the Unity engine's AssetBundle (not the engine): a package of the engine's assets. Its
// format is the engine's own and can't be read here; it only keeps the bytes it came from. Art loaded
// from it comes out as a blank placeholder named after the asset, as Resources gives art the tree
// lacks; a prefab or any other asset is not found (null).
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal readonly byte[] m_Bytes;

        internal AssetBundle(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return new AssetBundle(binary);
        }

        public Object LoadAsset(string name, Type type)
        {
            if (type.IsAssignableFrom(typeof(Texture2D)))
                return new Texture2D(4, 4) { name = name };
            if (type == typeof(Material))
                return new Material(Shader.Find("Unlit/Texture")) { name = name };
            return null;
        }

        // Nothing is held but the bytes, and the assets loaded from it are the caller's.
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
