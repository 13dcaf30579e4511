// Stand-in for the Unity engine's Space (not the engine): the frame Transform.Rotate turns in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
