// Stand-in for the Unity engine's TextureFormat (not the engine).
namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }
}
