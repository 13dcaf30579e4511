// Stand-in for the Unity engine's ShadowCastingMode (not the engine).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }
}
