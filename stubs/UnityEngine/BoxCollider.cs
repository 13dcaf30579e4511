// Stand-in for the Unity engine's BoxCollider (not the engine): a box given by its centre and size in
// the object's local space, which a prefab file gives in "m_Center" and "m_Size".
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] internal Vector3 m_Center = Vector3.zero;
        [SerializeField] internal Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }
}
