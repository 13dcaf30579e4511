// Stand-in for the Unity engine's GUIStyle (not the engine): how the immediate-mode GUI draws text.
namespace UnityEngine
{
    public class GUIStyle
    {
    }
}
