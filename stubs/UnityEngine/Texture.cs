// Stand-in for the Unity engine's Texture and Texture2D (not the real engine): no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }
}
