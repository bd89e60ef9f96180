// Stand-in for the EZ GUI UI kit's AnimateScale (not the real kit).
using UnityEngine;

public class AnimateScale : EZAnimation
{
    Vector3 _start;
    Vector3 _end;

    internal static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate del)
    {
        AnimateScale anim = new AnimateScale();
        anim._start = begin;
        anim._end = dest;
        anim.Run(sub, mode, interp, dur, delay, del);
        return anim;
    }

    protected override void CaptureStart()
    {
        if (mode == ANIM_MODE.To)
        {
            _start = subject.transform.localScale;
        }
    }

    protected override void Apply(float time, float duration)
    {
        subject.transform.localScale = Interpolate(time, _start, _end, duration);
    }
}
