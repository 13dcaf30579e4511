// Stand-in for the Unity engine's LineRenderer (not the engine): a line through the points it is
// given; nothing is drawn here, the renderer keeps its points and colours.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public bool useWorldSpace { get; set; } = true;

        // Keeps the first points when the count changes.
        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] p = new Vector3[value < 0 ? 0 : value];
                System.Array.Copy(m_Positions, p, System.Math.Min(p.Length, m_Positions.Length));
                m_Positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }
    }
}
