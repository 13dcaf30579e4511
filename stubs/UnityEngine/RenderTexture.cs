// Stand-in for the Unity engine's RenderTexture (not the engine): a texture that cameras would draw
// into; nothing is drawn here, so it stays blank.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        // The texture that ReadPixels reads from.
        public static RenderTexture active { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null) temp.m_Destroyed = true;
        }
    }
}
