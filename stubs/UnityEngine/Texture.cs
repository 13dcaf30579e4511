// Stand-in for the Unity engine's Texture (not the engine): an image of a given size. Nothing is
// drawn here; missing art is a blank texture.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }
}
