// Stand-in for the Unity engine's Random (not the engine): random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        // From min up to max, both included.
        public static float Range(float min, float max)
        {
            lock (s_Random) return min + (float)s_Random.NextDouble() * (max - min);
        }

        // From min up to max, max excluded (min when they are equal).
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            lock (s_Random) return s_Random.Next(min, max);
        }

        public static float value
        {
            get { lock (s_Random) return (float)s_Random.NextDouble(); }
        }
    }
}
