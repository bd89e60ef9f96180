// Stand-in for the EZ GUI UI kit's SpriteText (not the real kit).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;

    bool _hidden;
    Rect3D _clippingRect;

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public Rect3D ClippingRect
    {
        get { return _clippingRect; }
        set { _clippingRect = value; }
    }

    public void SetColor(Color c)
    {
        color = c;
    }

    public void Hide(bool tf)
    {
        _hidden = tf;
    }

    public bool IsHidden()
    {
        return _hidden;
    }
}
