using UnityEngine;

// The HUD's super shock button.
public class SuperShockButton : MonoBehaviour
{
    public UIButton _button;

    // The button has no hide tween in this build, so it always disappears at once.
    public void Hide(bool noTween)
    {
        _button.Hide(true);
    }
}
