// Stand-in for the Unity engine's TextAsset (not the real engine).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] _bytes = new byte[0];

        public string text { get { return Encoding.UTF8.GetString(_bytes); } }

        public override string ToString()
        {
            return text;
        }
    }
}
