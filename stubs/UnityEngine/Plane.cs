// Stand-in for the Unity engine's Plane (not the engine): a plane by normal and distance.
namespace UnityEngine
{
    public struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            float m = inNormal.magnitude;
            m_Normal = m > 1e-5f ? inNormal / m : Vector3.zero;
            m_Distance = -(m_Normal.x * inPoint.x + m_Normal.y * inPoint.y + m_Normal.z * inPoint.z);
        }

        // The distance along the ray to the plane; false when parallel or behind the origin.
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = ray.direction.x * m_Normal.x + ray.direction.y * m_Normal.y + ray.direction.z * m_Normal.z;
            float ndot = -(ray.origin.x * m_Normal.x + ray.origin.y * m_Normal.y + ray.origin.z * m_Normal.z) - m_Distance;
            if (Mathf.Abs(vdot) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
