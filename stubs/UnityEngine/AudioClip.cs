// Stand-in for the Unity engine's AudioClip and AudioType (not the real engine): a clip is a name and a length.
namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        MOD = 12,
        MPEG = 13,
        OGGVORBIS = 14,
        WAV = 20
    }

    public sealed class AudioClip : Object
    {
        internal float _length;
        internal int _frequency = 44100;
        internal int _channels = 2;

        public float length { get { return _length; } }
        public int frequency { get { return _frequency; } }
        public int channels { get { return _channels; } }
        public int samples { get { return (int)(_length * _frequency); } }
        public bool isReadyToPlay { get { return true; } }

        // Host helper: a blank clip of the given length.
        public static AudioClip Create(string name, float lengthSeconds)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c._length = lengthSeconds;
            return c;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip c = Create(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
            c._channels = channels;
            c._frequency = frequency;
            return c;
        }
    }
}
