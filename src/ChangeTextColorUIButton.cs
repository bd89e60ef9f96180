/*
 * Does the same as the sprite-tinting button but for SpriteText labels. Start collects every
 * SpriteText under this button, inactive ones included, with the colour each has at start.
 * OnInput, after the base button has run, sets _activeColor on press or drag and restores each
 * label's own colour on release, tap, move-off or release-off. With no labels found, the array
 * stays null and input changes nothing.
 */
using UnityEngine;

public class ChangeTextColorUIButton : UIButton
{
    /// <summary>
    /// Pairs a label with its restore colour. Copies made by foreach share the label reference, so
    /// calls on them recolour the real label.
    /// </summary>
    struct SpriteTextColorStruct
    {
        public SpriteText _st;
        public Color _oldColor;

        public void ResetColor()
        {
            _st.SetColor(_oldColor);
        }

        public void SetColor(Color cl)
        {
            _st.SetColor(cl);
        }
    }
    SpriteTextColorStruct[] _stcsList;

    public Color _activeColor = Color.white;

    public ChangeTextColorUIButton()
    {
    }

    public override void Start()
    {
        base.Start();

        SpriteText st;
        // The true argument includes inactive children and the button's own object.
        Component[] texts = transform.GetComponentsInChildren(typeof(SpriteText), true);
        if(texts.Length > 0)
        {
            _stcsList = new SpriteTextColorStruct[texts.Length];
            for(int i = 0;i < texts.Length;i++)
            {
                st = (SpriteText)texts[i];
                _stcsList[i] = new SpriteTextColorStruct();
                _stcsList[i]._st = st;
                // Each label restores to its own colour at start, not to one shared colour.
                _stcsList[i]._oldColor = st.color;
            }
        }
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        base.OnInput(ref ptr);

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.MOVE:
                break;
            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                {
                    if (_stcsList != null)
                    {
                        foreach (SpriteTextColorStruct stc in _stcsList)
                        {
                            stc.SetColor(_activeColor);
                        }
                    }
                }
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    if (_stcsList != null)
                    {
                        foreach (SpriteTextColorStruct stc in _stcsList)
                        {
                            stc.ResetColor();
                        }
                    }
                }
                break;
            // Leaving the button, or releasing outside it, restores colours as a release does.
            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                {
                    if (_stcsList != null)
                    {
                        foreach (SpriteTextColorStruct stc in _stcsList)
                        {
                            stc.ResetColor();
                        }
                    }
                }
                break;
        }
    }
}
