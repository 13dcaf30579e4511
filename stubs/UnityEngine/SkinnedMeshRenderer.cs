// Stand-in for the Unity engine's SkinnedMeshRenderer (not the engine): nothing is drawn here.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
