// Stand-in for the Unity engine's legacy Animation component (not the real engine): clips are names and lengths registered by the host;
// nothing moves, but playing state follows scaled time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    // A placeholder clip: nothing moves; it lasts length seconds (1 s unless the host sets it).
    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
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
        public float weight = 1f;

        internal AnimationState(string name, AnimationClip clip)
        {
            _name = name;
            _clip = clip;
        }

        public string name { get { return _name; } }
        public AnimationClip clip { get { return _clip; } }
        public float length { get { return _clip.length; } }
        public bool enabled { get { return _playing; } set { if (value) Play(); else _playing = false; } }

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

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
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
        public bool playAutomatically = true;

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

        // Host helper: registers a placeholder clip of that length.
        public AnimationState AddClip(string name, float length)
        {
            AnimationClip c = new AnimationClip();
            c.length = length;
            AddClip(c, name);
            return this[name];
        }

        public void RemoveClip(string clipName)
        {
            AnimationState s = this[clipName];
            if (s != null)
            {
                _states.Remove(s);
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

        public int GetClipCount()
        {
            return _states.Count;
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

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in _states)
            {
                s._playing = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null)
            {
                s._playing = false;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in _states)
            {
                s.time = 0f;
            }
        }

        public void Sample()
        {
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

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.IsPlaying(wrapMode);
        }

        public IEnumerator GetEnumerator()
        {
            return _states.ToArray().GetEnumerator();
        }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }
}
