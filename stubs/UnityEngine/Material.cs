// Stand-in for the Unity engine's Material (not the engine): a shader with its texture, colour and
// values; nothing is drawn here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Shader properties set on this material, with the main texture and colour that every
        // material here has.
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            if (shader != null) name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            renderQueue = source.renderQueue;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
            name = source.name;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public Color color { get; set; } = Color.white;

        public Vector2 mainTextureOffset { get; set; } = Vector2.zero;

        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public int renderQueue { get; set; } = 2000;

        public bool HasProperty(string name)
        {
            return name == "_MainTex" || name == "_Color" || m_Properties.ContainsKey(name);
        }

        public void SetFloat(string name, float value)
        {
            m_Properties[name] = value;
        }

        public void SetInt(string name, int value)
        {
            m_Properties[name] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            m_Properties[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            if (name == "_MainTex") mainTextureOffset = value;
            else m_Properties[name + "_ST"] = value;
        }
    }
}
