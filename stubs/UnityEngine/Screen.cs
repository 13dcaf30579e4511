// Stand-in for the Unity engine's Screen (not the engine): the size of a screen that isn't there
// (EngineLoop.SetScreenSize sets it; 1280x720 until then).
namespace UnityEngine
{
    public static class Screen
    {
        internal static int s_Width = 1280;
        internal static int s_Height = 720;

        public static int width { get { return s_Width; } }

        public static int height { get { return s_Height; } }

        public static int sleepTimeout { get; set; }
    }
}
