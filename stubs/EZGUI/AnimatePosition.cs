// Stand-in for the EZ GUI UI kit's AnimatePosition (not the real kit); with scale set it moves the
// local scale instead (the transitions' Scale type).
using UnityEngine;

public class AnimatePosition : EZAnimation
{
    Vector3 _start;
    Vector3 _end;
    bool _scale;

    /// <summary>
    /// This stub ignores startDel; EZ GUI calls it when the animation starts.
    /// </summary>
    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        return Do(sub, mode, dest, dest, false, interp, dur, delay, del);
    }

    internal static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, bool scale, Interpolator interp, float dur, float delay, CompletionDelegate del)
    {
        AnimatePosition anim = new AnimatePosition();
        anim._start = begin;
        anim._end = dest;
        anim._scale = scale;
        anim.Run(sub, mode, interp, dur, delay, del);
        return anim;
    }

    protected override void CaptureStart()
    {
        if (mode == ANIM_MODE.To)
        {
            _start = _scale ? subject.transform.localScale : subject.transform.localPosition;
        }
    }

    protected override void Apply(float time, float duration)
    {
        Vector3 value = Interpolate(time, _start, _end, duration);
        if (_scale)
        {
            subject.transform.localScale = value;
        }
        else
        {
            subject.transform.localPosition = value;
        }
    }
}
