// Stand-in for the Unity engine's MeshFilter (not the engine): the mesh a MeshRenderer draws. As in
// the engine, `mesh` hands out this filter's own copy of the shared mesh.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        Mesh m_Shared;
        bool m_Own;

        public Mesh mesh
        {
            get
            {
                if (!m_Own)
                {
                    Mesh own = new Mesh();
                    if (m_Shared != null)
                    {
                        own.vertices = m_Shared.vertices;
                        own.name = m_Shared.name + " Instance";
                    }
                    m_Shared = own;
                    m_Own = true;
                }
                return m_Shared;
            }
            set
            {
                m_Shared = value;
                m_Own = true;
            }
        }
    }
}
