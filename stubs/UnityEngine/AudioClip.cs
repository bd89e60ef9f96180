// Stand-in for the Unity engine's AudioClip and AudioType (not the real engine): a clip is a name and a length.
namespace UnityEngine
{
    public enum AudioType
    {
        OGGVORBIS = 14
    }

    public sealed class AudioClip : Object
    {
        internal float _length;

        public float length { get { return _length; } }
        public bool isReadyToPlay { get { return true; } }

        // Host helper: a blank clip of the given length.
        public static AudioClip Create(string name, float lengthSeconds)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c._length = lengthSeconds;
            return c;
        }
    }
}
