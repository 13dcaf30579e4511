// Stand-in for the Unity engine's RaycastHit (not the engine): where a ray met a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }

        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }

        public Vector3 point { get { return m_Point; } }

        public float distance { get { return m_Distance; } }
    }
}
