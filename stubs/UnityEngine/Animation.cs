// Stand-in for the Unity engine's legacy Animation (not the real engine): nothing moves; playing follows scaled time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        /// <summary>
        /// Unity also names this value Once; the stub has only Clamp.
        /// </summary>
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    // A placeholder clip: nothing moves; it lasts length seconds (1 s unless the host sets it).
    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode = WrapMode.Default;
    }

    public sealed class AnimationState
    {
        readonly string _name;
        readonly AnimationClip _clip;
        float _speed = 1f;
        float _time;
        double _stamp;
        internal bool _playing;

        public WrapMode wrapMode = WrapMode.Default;

        internal AnimationState(string name, AnimationClip clip)
        {
            _name = name;
            _clip = clip;
        }

        public string name { get { return _name; } }
        public AnimationClip clip { get { return _clip; } }
        public float length { get { return _clip.length; } }

        // Brings _time up to now at the current speed.
        void Advance()
        {
            if (_playing)
            {
                _time += (float)(Time._time - _stamp) * _speed;
            }
            _stamp = Time._time;
        }

        public float speed
        {
            get { return _speed; }
            set { Advance(); _speed = value; }
        }

        public float time
        {
            get { Advance(); return _time; }
            set { Advance(); _time = value; }
        }

        internal void Play()
        {
            _time = 0f;
            _stamp = Time._time;
            _playing = true;
        }

        internal bool IsPlaying(WrapMode animationWrap)
        {
            if (!_playing)
            {
                return false;
            }
            WrapMode w = wrapMode != WrapMode.Default ? wrapMode : _clip.wrapMode != WrapMode.Default ? _clip.wrapMode : animationWrap;
            if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever)
            {
                return true;
            }
            float t = time;
            // A clamped state is found finished only when isPlaying reaches this check, so until
            // then its flag stays set; Unity ends such a state on its own at the clip's end.
            if (_speed >= 0f ? t >= length : t <= 0f)
            {
                _playing = false;
            }
            return _playing;
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> _states = new List<AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode = WrapMode.Default;

        public void AddClip(AnimationClip clip, string newName)
        {
            if (this[newName] != null)
            {
                _states.Remove(this[newName]);
            }
            clip.name = newName;
            _states.Add(new AnimationState(newName, clip));
            if (this.clip == null)
            {
                this.clip = clip;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in _states)
                {
                    if (s.name == name)
                    {
                        return s;
                    }
                }
                return null;
            }
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            foreach (AnimationState s in _states)
            {
                if (s.clip == clip)
                {
                    return Play(s.name);
                }
            }
            return false;
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in _states)
            {
                o._playing = false;
            }
            s.Play();
            return true;
        }

        /// <summary>
        /// Only clears the playing flags and leaves each state's time as it was; Unity's Stop also
        /// rewinds the stopped animations to the start.
        /// </summary>
        public void Stop()
        {
            foreach (AnimationState s in _states)
            {
                s._playing = false;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in _states)
                {
                    if (s.IsPlaying(wrapMode))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _states.ToArray().GetEnumerator();
        }
    }
}
