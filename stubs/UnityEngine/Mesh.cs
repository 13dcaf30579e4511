// Stand-in for the Unity engine's Mesh (not the engine): a shape's vertices; nothing is drawn here.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];

        // A copy each way, as the engine hands them.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }
    }
}
