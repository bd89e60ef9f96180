/*
 * Subclass of UIButton that recolours itself with SetColor in OnInput, after the base button has
 * handled the event. The restore colour is captured once in Start, so a release puts back that
 * colour even if the button's colour was changed later.
 */
using UnityEngine;
    
/// <summary>
/// Applies _activeColor while pressed or dragged, and its starting colour on release, tap or
/// leaving the button.
/// </summary>
public class ChangeColorUIButton : UIButton
{
    Color _oldColor;
    public Color _activeColor = Color.white;

    public ChangeColorUIButton()
    {
    }

    public override void Start()
    {
        base.Start();

        // Read after base.Start, so the restore colour is whatever the button shows once its base
        // set-up has run.
        _oldColor = color;
    }

    public override void OnInput (ref POINTER_INFO ptr)
    {
        base.OnInput (ref ptr);

        switch (ptr.evt) 
        {
            // MOVE leaves the colour as it is.
            case POINTER_INFO.INPUT_EVENT.MOVE:
                break;
            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                SetColor(_activeColor);
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                SetColor(_oldColor);
                break;
            // Leaving the button, or releasing outside it, restores the colour just as a release
            // does.
            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                SetColor(_oldColor);
                break;
        }
    }
}
