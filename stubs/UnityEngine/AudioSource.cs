// Stand-in for the Unity engine's AudioSource (not the real engine): no sound; isPlaying follows the clip's length in scaled time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public int priority = 128;
        public bool mute;
        public bool playOnAwake = true;
        public bool ignoreListenerVolume;

        bool _playing;
        bool _paused;
        double _startTime;     // Time.time at Play, moved forward by paused spans
        double _pausedAt;
        double _oneShotEnd = -1.0;

        float Duration
        {
            get
            {
                if (clip == null)
                {
                    return 0f;
                }
                float p = Mathf.Abs(pitch);
                return p > 0f ? clip.length / p : clip.length;
            }
        }

        double Elapsed { get { return (_paused ? _pausedAt : Time._time) - _startTime; } }

        public bool isPlaying
        {
            get
            {
                if (_playing && !_paused && clip != null && (loop || Elapsed < Duration))
                {
                    return true;
                }
                return _oneShotEnd >= 0.0 && Time._time < _oneShotEnd;
            }
        }

        public float time
        {
            get
            {
                if (!_playing || clip == null)
                {
                    return 0f;
                }
                float e = (float)Elapsed * Mathf.Abs(pitch);
                return loop && clip.length > 0f ? e % clip.length : Mathf.Min(e, clip.length);
            }
            set
            {
                float p = Mathf.Abs(pitch) > 0f ? Mathf.Abs(pitch) : 1f;
                _startTime = (_paused ? _pausedAt : Time._time) - value / p;
            }
        }

        // After Pause, Play resumes where it stopped.
        public void Play()
        {
            if (_playing && _paused)
            {
                UnPause();
                return;
            }
            _playing = true;
            _paused = false;
            _startTime = Time._time;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void PlayDelayed(float delay)
        {
            Play();
            _startTime += delay;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
            _oneShotEnd = -1.0;
        }

        public void Pause()
        {
            if (_playing && !_paused)
            {
                _paused = true;
                _pausedAt = Time._time;
            }
        }

        public void UnPause()
        {
            if (_paused)
            {
                _startTime += Time._time - _pausedAt;
                _paused = false;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            double end = Time._time + clip.length;
            if (end > _oneShotEnd)
            {
                _oneShotEnd = end;
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }
}
