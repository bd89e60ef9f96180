using UnityEngine;

/// <summary>
/// The HUD's super shock button, shown during a run while the player owns shock charges.
/// </summary>
public class SuperShockButton : MonoBehaviour
{
    public UIButton _button;

    public void Show()
    {
        _button.Hide(false);
    }

    /// <summary>
    /// The button has no hide tween in this build, so it always disappears at once.
    /// </summary>
    public void Hide(bool noTween)
    {
        _button.Hide(true);
    }
}
