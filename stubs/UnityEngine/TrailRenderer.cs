// Stand-in for the Unity engine's TrailRenderer (not the engine): a trail behind a moving object;
// nothing is drawn here.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public float minVertexDistance { get; set; } = 0.1f;

        public LineAlignment alignment { get; set; }
    }
}
