// Stand-in for the Unity engine's AudioClip (not the engine): a sound of a given length, read from a
// .wav file's header where Resources holds one; missing sounds load as a silent clip of no length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }

        // The length that a PCM .wav file's header gives; 0 for other data.
        internal static float WavLength(byte[] d)
        {
            if (d == null || d.Length < 12 || d[0] != 'R' || d[1] != 'I' || d[2] != 'F' || d[3] != 'F') return 0f;
            int byteRate = 0, pos = 12;
            while (pos + 8 <= d.Length)
            {
                int size = d[pos + 4] | (d[pos + 5] << 8) | (d[pos + 6] << 16) | (d[pos + 7] << 24);
                if (d[pos] == 'f' && d[pos + 1] == 'm' && d[pos + 2] == 't' && pos + 20 <= d.Length)
                    byteRate = d[pos + 16] | (d[pos + 17] << 8) | (d[pos + 18] << 16) | (d[pos + 19] << 24);
                else if (d[pos] == 'd' && d[pos + 1] == 'a' && d[pos + 2] == 't' && d[pos + 3] == 'a')
                    return byteRate > 0 ? (float)size / byteRate : 0f;
                if (size < 0) break;
                pos += 8 + size + (size & 1);
            }
            return 0f;
        }
    }
}
