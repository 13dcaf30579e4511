// Stand-in for the Unity engine's SpriteRenderer (not the engine): draws a sprite tinted by its
// colour; nothing is drawn here.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }
}
