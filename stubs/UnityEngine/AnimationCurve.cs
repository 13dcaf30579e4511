// Stand-in for the Unity engine's AnimationCurve (not the engine): a value over time, straight
// between its keys.
namespace UnityEngine
{
    public class AnimationCurve
    {
        readonly float[] m_Times;
        readonly float[] m_Values;

        AnimationCurve(float[] times, float[] values)
        {
            m_Times = times;
            m_Values = values;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd });
        }

        /// <summary>
        /// Unity bends a curve between keys along their tangents. A curve made by Linear still
        /// gives the same straight line.
        /// </summary>
        public float Evaluate(float time)
        {
            int n = m_Times.Length;
            if (n == 0) return 0f;
            if (time <= m_Times[0]) return m_Values[0];
            for (int i = 1; i < n; i++)
            {
                if (time > m_Times[i]) continue;
                float span = m_Times[i] - m_Times[i - 1];
                float t = span <= 0f ? 1f : (time - m_Times[i - 1]) / span;
                return m_Values[i - 1] + (m_Values[i] - m_Values[i - 1]) * t;
            }
            return m_Values[n - 1];
        }
    }
}
