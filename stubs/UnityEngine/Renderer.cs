// Stand-in for the Unity engine's Renderer (not the engine): what an object is drawn with. As in the
// engine, `material` and `materials` hand out this renderer's own copies of the shared materials,
// which a prefab file gives in "m_Materials" (materials by their Resources paths).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        bool[] m_Own = new bool[0];

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode { get; set; } = UnityEngine.Rendering.ShadowCastingMode.On;

        public bool receiveShadows { get; set; } = true;

        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        internal Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = (Material[])value.Clone();
                m_Own = new bool[value.Length];
            }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) return null;
                MakeOwn(0);
                return m_Materials[0];
            }
            set
            {
                sharedMaterial = value;
                m_Own[0] = true;
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) MakeOwn(i);
                return (Material[])m_Materials.Clone();
            }
            set
            {
                sharedMaterials = value;
                for (int i = 0; i < m_Own.Length; i++) m_Own[i] = true;
            }
        }

        void MakeOwn(int i)
        {
            if (m_Own.Length != m_Materials.Length) System.Array.Resize(ref m_Own, m_Materials.Length);
            if (m_Own[i] || m_Materials[i] == null) return;
            m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            m_Own[i] = true;
        }
    }
}
