// Stand-in for the Unity engine (not available here): Texture and Texture2D, sizes only (no pixels).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
