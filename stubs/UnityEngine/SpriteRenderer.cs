// Stand-in for the Unity engine's SpriteRenderer (not the engine): nothing is drawn here.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
    }
}
