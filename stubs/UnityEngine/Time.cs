// Stand-in for the Unity engine's Time (not the engine): frame time, moved by EngineLoop.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        static float s_Time;
        static float s_DeltaTime;
        static int s_FrameCount;
        static float s_Realtime;

        public static float time { get { return s_Time; } }

        public static float deltaTime { get { return s_DeltaTime; } }

        public static int frameCount { get { return s_FrameCount; } }

        public static float realtimeSinceStartup { get { return s_Realtime; } }

        internal static void Advance(float delta)
        {
            s_FrameCount++;
            s_DeltaTime = delta;
            s_Time += delta;
            s_Realtime += delta;
        }
    }
}
