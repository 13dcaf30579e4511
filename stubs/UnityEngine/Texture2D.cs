// Stand-in for the Unity engine's Texture2D (not the engine): a 2D image that keeps its pixels;
// a blank 4x4 texture stands for art that the tree doesn't hold.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Color32[] m_Pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        // Takes a PNG image with its pixels, or the size of a JPEG (its pixels stay blank); false, and
        // the texture unchanged, for other data.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            Color32[] pixels;
            if (Png.TryDecode(data, out w, out h, out pixels))
            {
                m_Width = w;
                m_Height = h;
                m_Pixels = pixels;
                return true;
            }
            if (!ImageSize(data, out w, out h)) return false;
            Resize(w, h);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            return Png.Encode(m_Width, m_Height, m_Pixels);
        }

        // Copies a part of RenderTexture.active to (destX, destY); nothing is drawn here, so what is read
        // is blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx >= 0 && ty >= 0 && tx < m_Width && ty < m_Height) m_Pixels[ty * m_Width + tx] = new Color32(0, 0, 0, 0);
                }
        }

        // Uploads the pixels to the graphics card; there is none here.
        public void Apply()
        {
        }

        // The size in a PNG or JPEG header.
        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        internal void Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
        }
    }
}
