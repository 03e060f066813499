// Stand-in for UnityEngine.Texture2D (the Unity engine is not available here): a blank texture that keeps
// only its size.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        // For Resources.Load: a blank 1x1 texture.
        internal Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }
}
