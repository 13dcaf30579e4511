// Stand-in for the Unity engine's AudioSource (not the engine): plays a clip; nothing is heard here,
// but it plays for the clip's length (for ever when looping) on the engine's frame time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (loop || Time.time < m_StartTime) return true;
                return Time.time < m_StartTime + (clip != null ? clip.length : 0f);
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_StartTime = Time.time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
