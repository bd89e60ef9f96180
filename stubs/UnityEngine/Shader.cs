// Stand-in for the Unity engine's Shader (not the real engine): a name only.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        public static void WarmupAllShaders()
        {
        }
    }
}
