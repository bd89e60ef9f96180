// Stand-in for the EZ GUI UI kit's EZAnimation (not the real kit).
using UnityEngine;

// Run by EZAnimator: after the delay, goes from start to end value in duration, then calls its delegate.
public abstract class EZAnimation
{
    public enum ANIM_MODE
    {
        To,
        FromTo
    }

    public enum ANIM_TYPE
    {
        Translate,
        Scale,
        FadeSprite
    }

    public delegate float Interpolator(float time, float start, float delta, float duration);

    public delegate void CompletionDelegate(EZAnimation anim);

    public object Data;

    protected GameObject subject;
    protected ANIM_MODE mode;

    Interpolator _interpolator;
    float _duration;
    float _delay;
    float _elapsed;
    bool _started;
    bool _done;
    CompletionDelegate _completedDelegate;

    public static float linear(float time, float start, float delta, float duration)
    {
        if (duration <= 0f)
        {
            return start + delta;
        }
        return start + delta * (time / duration);
    }

    protected void Run(GameObject sub, ANIM_MODE animMode, Interpolator interp, float dur, float delay, CompletionDelegate del)
    {
        subject = sub;
        mode = animMode;
        _interpolator = interp ?? linear;
        _duration = dur;
        _delay = delay;
        _completedDelegate = del;
        EZAnimator.Add(this);
    }

    // False once finished or once the subject is gone.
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

    protected abstract void CaptureStart();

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
