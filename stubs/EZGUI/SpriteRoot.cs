// Stand-in for the EZ GUI UI kit's SpriteRoot (not the real kit).
using UnityEngine;

// Draws nothing; keeps the state a renderer would use.
public abstract class SpriteRoot : MonoBehaviour
{
    public float width;
    public float height;
    public Color color = Color.white;

    bool _hidden;
    // Visible share of the sprite from each edge: 1 = whole sprite, 0 = nothing.
    float _leftClipPct = 1f;
    float _topClipPct = 1f;
    float _bottomClipPct = 1f;

    public Color Color
    {
        get { return color; }
        set { SetColor(value); }
    }

    public float LeftClipPct
    {
        get { return _leftClipPct; }
    }

    public float TopClipPct
    {
        get { return _topClipPct; }
    }

    public float BottomClipPct
    {
        get { return _bottomClipPct; }
    }

    public virtual void Start()
    {
    }

    public virtual void SetColor(Color c)
    {
        color = c;
    }

    public virtual void Hide(bool tf)
    {
        _hidden = tf;
    }

    public bool IsHidden()
    {
        return _hidden;
    }

    public void TruncateLeft(float pct)
    {
        _leftClipPct = Mathf.Clamp01(pct);
    }

    public void TruncateTop(float pct)
    {
        _topClipPct = Mathf.Clamp01(pct);
    }

    public void TruncateBottom(float pct)
    {
        _bottomClipPct = Mathf.Clamp01(pct);
    }
}
