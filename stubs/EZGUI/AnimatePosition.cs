// Stand-in for the EZ GUI UI kit's AnimatePosition (not the real kit).
using UnityEngine;

public class AnimatePosition : EZAnimation
{
    Vector3 _start;
    Vector3 _end;

    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        return Do(sub, mode, dest, dest, interp, dur, delay, del);
    }

    internal static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate del)
    {
        AnimatePosition anim = new AnimatePosition();
        anim._start = begin;
        anim._end = dest;
        anim.Run(sub, mode, interp, dur, delay, del);
        return anim;
    }

    protected override void CaptureStart()
    {
        if (mode == ANIM_MODE.To)
        {
            _start = subject.transform.localPosition;
        }
    }

    protected override void Apply(float time, float duration)
    {
        subject.transform.localPosition = Interpolate(time, _start, _end, duration);
    }
}
