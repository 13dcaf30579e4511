// Stand-in for the Unity engine's MeshRenderer (not the engine): draws a mesh; nothing is drawn here.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
