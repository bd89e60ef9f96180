// Stand-in for the Unity engine's AudioSource (not the real engine): no sound; isPlaying follows the clip's length in scaled time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public int priority = 128;

        bool _playing;
        bool _paused;
        double _startTime;     // Time.time at Play, moved forward by paused spans
        double _pausedAt;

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
                return _playing && !_paused && clip != null && (loop || Elapsed < Duration);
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

        public void Stop()
        {
            _playing = false;
            _paused = false;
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
    }
}
