// Stand-in for the Unity engine's LineAlignment (not the engine): which way a trail faces.
namespace UnityEngine
{
    public enum LineAlignment
    {
        View = 0
    }
}
