// Stand-in for the Unity engine's WWW (not the real engine): reads local files at once; no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly string _url;
        readonly string _path;
        readonly byte[] _bytes;

        public WWW(string url)
        {
            _url = url;
            // This stub never fetches http or https URLs, so no bytes are read and error is set;
            // Unity's WWW downloads them.
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                return;
            }
            _path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (File.Exists(_path))
            {
                _bytes = File.ReadAllBytes(_path);
            }
        }

        public string error
        {
            get { return _bytes == null ? "Couldn't open " + _url : null; }
        }

        // Length = last Ogg page's granule position / sample rate.
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            AudioClip clip = AudioClip.Create(Path.GetFileNameWithoutExtension(_path ?? _url), 0f);
            if (_bytes == null)
            {
                return clip;
            }
            int rate, channels;
            long granule;
            if (ReadOgg(_bytes, out rate, out channels, out granule))
            {
                clip._length = (float)((double)granule / rate);
            }
            return clip;
        }

        internal static bool ReadOgg(byte[] b, out int rate, out int channels, out long granule)
        {
            rate = 0;
            channels = 0;
            granule = 0;
            if (b.Length < 58 || !IsPage(b, 0))
            {
                return false;
            }
            int segments = b[26];
            int p = 27 + segments;   // first packet: 0x01 "vorbis" version(4) channels(1) rate(4)
            if (p + 16 > b.Length || b[p] != 1 || Encoding.ASCII.GetString(b, p + 1, 6) != "vorbis")
            {
                return false;
            }
            channels = b[p + 11];
            rate = BitConverter.ToInt32(b, p + 12);
            for (int i = b.Length - 27; i >= 0; i--)
            {
                if (IsPage(b, i))
                {
                    granule = BitConverter.ToInt64(b, i + 6);
                    break;
                }
            }
            return rate > 0;
        }

        static bool IsPage(byte[] b, int i)
        {
            return b[i] == (byte)'O' && b[i + 1] == (byte)'g' && b[i + 2] == (byte)'g' && b[i + 3] == (byte)'S';
        }

        public void Dispose()
        {
        }
    }
}
