// Stand-in for the EZ GUI UI kit's EZAnimation (not the real kit).
using UnityEngine;

/// <summary>
/// An animation of one subject over time, run by EZAnimator: after `delay` seconds it goes from a
/// start value to an end value in `duration` seconds, then calls its completion delegate.
/// </summary>
public abstract class EZAnimation
{
    /// <summary>To: from the current value to the given one. FromTo: between two given values.</summary>
    public enum ANIM_MODE
    {
        To,
        FromTo
    }

    /// <summary>What an EZTransition's AnimParams animates.</summary>
    public enum ANIM_TYPE
    {
        Translate,
        Scale,
        FadeSprite
    }

    public delegate float Interpolator(float time, float start, float delta, float duration);

    public delegate void CompletionDelegate(EZAnimation anim);

    /// <summary>Any data the caller attaches.</summary>
    public object Data;

    protected GameObject subject;
    protected ANIM_MODE mode;

    Interpolator _interpolator;
    float _duration;
    float _delay;
    float _elapsed;
    bool _started;
    bool _done;
    CompletionDelegate _startDelegate;
    CompletionDelegate _completedDelegate;

    public bool Running
    {
        get { return !_done; }
    }

    public static float linear(float time, float start, float delta, float duration)
    {
        if (duration <= 0f)
        {
            return start + delta;
        }
        return start + delta * (time / duration);
    }

    protected void Run(GameObject sub, ANIM_MODE animMode, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        subject = sub;
        mode = animMode;
        _interpolator = interp ?? linear;
        _duration = dur;
        _delay = delay;
        _startDelegate = startDel;
        _completedDelegate = del;
        EZAnimator.Add(this);
    }

    /// <summary>Advances by dt seconds. Returns false once finished or once the subject is gone.</summary>
    internal bool Step(float dt)
    {
        if (_done)
        {
            return false;
        }
        if (subject == null)
        {
            _done = true;
            return false;
        }
        _elapsed += dt;
        if (_elapsed < _delay)
        {
            return true;
        }
        if (!_started)
        {
            Begin();
        }
        float time = _elapsed - _delay;
        if (time >= _duration)
        {
            Finish();
            return false;
        }
        Apply(time, _duration);
        return true;
    }

    /// <summary>Jumps to the end value now and completes.</summary>
    public void End()
    {
        if (_done)
        {
            return;
        }
        if (subject == null)
        {
            _done = true;
            return;
        }
        if (!_started)
        {
            Begin();
        }
        Finish();
    }

    void Begin()
    {
        _started = true;
        CaptureStart();
        if (_startDelegate != null)
        {
            _startDelegate(this);
        }
    }

    void Finish()
    {
        _done = true;
        Apply(_duration, _duration);
        if (_completedDelegate != null)
        {
            _completedDelegate(this);
        }
    }

    /// <summary>Called when the delay is over: To-mode animations read the current value here.</summary>
    protected abstract void CaptureStart();

    /// <summary>Sets the subject to its value at this time (time >= duration gives the end value).</summary>
    protected abstract void Apply(float time, float duration);

    protected float Interpolate(float time, float start, float end, float duration)
    {
        if (time >= duration)
        {
            return end;
        }
        return _interpolator(time, start, end - start, duration);
    }

    protected Vector3 Interpolate(float time, Vector3 start, Vector3 end, float duration)
    {
        return new Vector3(
            Interpolate(time, start.x, end.x, duration),
            Interpolate(time, start.y, end.y, duration),
            Interpolate(time, start.z, end.z, duration));
    }
}
