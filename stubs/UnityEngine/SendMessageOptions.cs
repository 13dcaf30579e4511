// Stand-in for the Unity engine's SendMessageOptions (not the engine).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
