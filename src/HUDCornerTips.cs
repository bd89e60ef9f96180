/*
 * Shows one tip text at a time and hides it after _showTime seconds through an invoked Reset.
 */
using UnityEngine;

// A short tip in the HUD corner that disappears after _showTime seconds.
public class HUDCornerTips : MonoBehaviour
{
    private static HUDCornerTips _instance;

    public SpriteText _tipText;
    public float _showTime = 3f;

    public static HUDCornerTips Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(HUDCornerTips)) as HUDCornerTips;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        _tipText.gameObject.SetActiveRecursively(false);
    }

    public void ShowTip(string text)
    {
        // Cancels the pending hide, so a new tip gets its full _showTime instead of vanishing on
        // the old tip's timer.
        CancelInvoke();
        _tipText.gameObject.SetActiveRecursively(true);
        _tipText.Text = text;
        // Reset is invoked by name, so renaming it stops tips from hiding.
        Invoke("Reset", _showTime);
    }

    public void Reset()
    {
        CancelInvoke();
        _tipText.gameObject.SetActiveRecursively(false);
    }
}
