// Stand-in for the Unity engine's Graphics (not the engine): nothing is drawn here.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }
    }
}
