// Stand-in for the Unity engine's ParticleSystem (not the engine): an effect; nothing is drawn here,
// the system only keeps whether it plays.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        internal bool m_Playing;

        public float startSize { get; set; } = 1f;

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            m_Playing = true;
            if (!withChildren) return;
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = true;
        }
    }
}
