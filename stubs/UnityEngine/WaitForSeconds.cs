// Stand-in for the Unity engine's WaitForSeconds (not the engine): resumes a coroutine once Time.time
// has moved on by the given seconds.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}
