// Stand-in for the Unity engine's RenderTextureFormat (not the engine).
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        RGB565 = 4
    }
}
