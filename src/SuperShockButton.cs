using UnityEngine;

// The HUD's super shock button, shown during a run while the player owns shock charges.
public class SuperShockButton : MonoBehaviour
{
    public UIButton _button;

    public void Show()
    {
        _button.Hide(false);
    }

    // The button has no hide tween in this build, so it always disappears at once.
    public void Hide(bool noTween)
    {
        _button.Hide(true);
    }
}
