// Stand-in for the Unity engine's AssetBundle (not the engine): a package of the engine's assets. Its
// format is the engine's own and can't be read here; it only keeps the bytes it came from.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal readonly byte[] m_Bytes;

        internal AssetBundle(byte[] bytes)
        {
            m_Bytes = bytes;
        }
    }
}
