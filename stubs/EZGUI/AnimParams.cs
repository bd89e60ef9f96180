// Stand-in for the EZ GUI UI kit's AnimParams (not the real kit).
using UnityEngine;

// One animation of an EZTransition: vec/color is the target (To) or the start (FromTo, vec2/color2 the end).
[System.Serializable]
public class AnimParams
{
    public EZAnimation.ANIM_TYPE type;
    public EZAnimation.ANIM_MODE mode;
    public float delay;
    public float duration;
    public Vector3 vec;
    public Vector3 vec2;
    public Color color;
    public Color color2;

    internal EZAnimation Start(GameObject subject, EZAnimation.CompletionDelegate done)
    {
        bool to = mode == EZAnimation.ANIM_MODE.To;
        switch (type)
        {
            case EZAnimation.ANIM_TYPE.Translate:
                return AnimatePosition.Do(subject, mode, vec, to ? vec : vec2, false, EZAnimation.linear, duration, delay, done);
            case EZAnimation.ANIM_TYPE.Scale:
                return AnimatePosition.Do(subject, mode, vec, to ? vec : vec2, true, EZAnimation.linear, duration, delay, done);
            default:
                return FadeSprite.Do(subject, mode, color, to ? color : color2, EZAnimation.linear, duration, delay, done);
        }
    }
}
