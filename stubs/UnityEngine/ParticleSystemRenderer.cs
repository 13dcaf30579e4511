// Stand-in for the Unity engine's ParticleSystemRenderer (not the engine): nothing is drawn here.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;

        public float velocityScale { get; set; }
    }
}
