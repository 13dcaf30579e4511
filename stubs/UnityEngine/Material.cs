// Stand-in for the Unity engine's Material (not the engine): a shader with its texture, colour and
// values; nothing is drawn here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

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
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            name = source.name;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public Color color { get; set; } = Color.white;

        public Vector2 mainTextureOffset { get; set; } = Vector2.zero;

        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public int renderQueue { get; set; } = 2000;

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }
    }
}
