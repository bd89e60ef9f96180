// Stand-in for the EZ GUI UI kit's FadeSprite (not the real kit).
using UnityEngine;

// Tints every sprite and text under the subject.
public class FadeSprite : EZAnimation
{
    Color _begin;
    Color _end;
    SpriteRoot[] _sprites;
    SpriteText[] _texts;
    Color[] _spriteStart;
    Color[] _textStart;

    internal static FadeSprite Do(GameObject sub, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate del)
    {
        FadeSprite anim = new FadeSprite();
        anim._begin = begin;
        anim._end = dest;
        anim.Run(sub, mode, interp, dur, delay, del);
        return anim;
    }

    protected override void CaptureStart()
    {
        _sprites = subject.GetComponentsInChildren<SpriteRoot>(true);
        _texts = subject.GetComponentsInChildren<SpriteText>(true);
        _spriteStart = new Color[_sprites.Length];
        _textStart = new Color[_texts.Length];
        for (int i = 0; i < _sprites.Length; i++)
        {
            _spriteStart[i] = mode == ANIM_MODE.To ? _sprites[i].color : _begin;
        }
        for (int i = 0; i < _texts.Length; i++)
        {
            _textStart[i] = mode == ANIM_MODE.To ? _texts[i].color : _begin;
        }
    }

    protected override void Apply(float time, float duration)
    {
        for (int i = 0; i < _sprites.Length; i++)
        {
            if (_sprites[i] != null)
            {
                _sprites[i].SetColor(Lerp(time, _spriteStart[i], duration));
            }
        }
        for (int i = 0; i < _texts.Length; i++)
        {
            if (_texts[i] != null)
            {
                _texts[i].SetColor(Lerp(time, _textStart[i], duration));
            }
        }
    }

    Color Lerp(float time, Color start, float duration)
    {
        return new Color(
            Interpolate(time, start.r, _end.r, duration),
            Interpolate(time, start.g, _end.g, duration),
            Interpolate(time, start.b, _end.b, duration),
            Interpolate(time, start.a, _end.a, duration));
    }
}
