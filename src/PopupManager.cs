/*
 * Runs one shared popup whose buttons Awake wires to OnButton1 to OnButton3. Each Show method
 * passes parallel arrays of labels, callback names and targets to Show. Show closes any open
 * popup, fills the texts and stores one callback per button slot. A click clears the slots before
 * invoking the saved callback, so if that callback opens another popup, the new one stays open.
 */
using UnityEngine;

// Shows one modal popup: a title, a text and up to three buttons. A button closes the popup and
// then calls its callback, by name, on its target. Texts may be locale keys or ready strings.
public class PopupManager : MonoBehaviour
{
    public enum PopupType
    {
        Medium
    }

    private static PopupManager _instance;

    public GameObject _popup;
    public SpriteText _title;
    public SpriteText _text;
    public UIButton[] _buttons;
    public SpriteText[] _buttonLabels;

    /// <summary>
    /// Slot i holds button i's callback name and target; a slot missing either makes that button
    /// only close the popup.
    /// </summary>
    private string[] _callbacks = new string[3];
    private MonoBehaviour[] _targets = new MonoBehaviour[3];

    public static PopupManager Instance
    {
        get
        {
            // Falls back to a scene search when read before Awake has set the instance.
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(PopupManager)) as PopupManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        string[] handlers = { "OnButton1", "OnButton2", "OnButton3" };
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].scriptWithMethodToInvoke = this;
            _buttons[i].methodToInvoke = handlers[i];
        }
        _popup.SetActiveRecursively(false);
    }

    public void ShowSimplePopup(string title, string text, PopupType type)
    {
        // One button labelled with the STR_OK key and no callback, so it only closes the popup.
        Show(title, text, new string[] { "STR_OK" }, new string[] { null }, new MonoBehaviour[] { null });
    }

    public void ShowSingleButtonPopup(string title, string text, PopupType type, string buttonLabel, string callback, MonoBehaviour target)
    {
        Show(title, text, new string[] { buttonLabel }, new string[] { callback }, new MonoBehaviour[] { target });
    }

    // Two buttons, each with its own callback; a button without a callback only closes the popup.
    public void ShowTwoButtonPopup(string title, string text, PopupType type, string label1, string callback1, MonoBehaviour target1, string label2, string callback2 = null, MonoBehaviour target2 = null)
    {
        Show(title, text, new string[] { label1, label2 }, new string[] { callback1, callback2 }, new MonoBehaviour[] { target1, target2 });
    }

    // A cancel button that only closes, and an OK button that calls the callback.
    public void ShowTwoButtonPopup(string title, string text, PopupType type, string cancelLabel, string okLabel, string callback, MonoBehaviour target)
    {
        Show(title, text, new string[] { cancelLabel, okLabel }, new string[] { null, callback }, new MonoBehaviour[] { null, target });
    }

    // Two buttons with callbacks and a third one that only closes the popup.
    public void ShowThreeButtonPopup(string title, string text, PopupType type, string label1, string callback1, MonoBehaviour target1, string label2, string callback2, MonoBehaviour target2)
    {
        Show(title, text, new string[] { label1, label2, "STR_CANCEL" }, new string[] { callback1, callback2, null }, new MonoBehaviour[] { target1, target2, null });
    }

    public void ClosePopup()
    {
        _callbacks = new string[3];
        _targets = new MonoBehaviour[3];
        if (WindowManager.Instance != null)
        {
            WindowManager.Instance.CloseWindow(_popup);
        }
        else
        {
            _popup.SetActiveRecursively(false);
        }
    }

    private void Show(string title, string text, string[] labels, string[] callbacks, MonoBehaviour[] targets)
    {
        // Clears the previous popup's slots so none of its callbacks reach buttons that this call
        // leaves unset.
        ClosePopup();
        // Recursive activation also brings back buttons hidden by an earlier call; the loop below
        // hides the unused ones again.
        _popup.SetActiveRecursively(true);
        _title.Text = Localize(title);
        _text.Text = Localize(text);
        // Labels beyond the button count are ignored; with three buttons and one label, slot 0 is
        // filled and buttons 1 and 2 are hidden.
        for (int i = 0; i < _buttons.Length; i++)
        {
            if (i < labels.Length)
            {
                _buttonLabels[i].Text = Localize(labels[i]);
                _callbacks[i] = callbacks[i];
                _targets[i] = targets[i];
            }
            else
            {
                _buttons[i].gameObject.SetActiveRecursively(false);
            }
        }
        if (WindowManager.Instance != null)
        {
            // The window is registered under the localized title text set above.
            WindowManager.Instance.OpenWindow(_title.Text, _popup);
        }
    }

    private static string Localize(string text)
    {
        // Without a LocaleManager the text is shown as given.
        return LocaleManager.Instance != null ? LocaleManager.Instance.GetString(text) : text;
    }

    void OnButton1()
    {
        OnButton(0);
    }

    void OnButton2()
    {
        OnButton(1);
    }

    void OnButton3()
    {
        OnButton(2);
    }

    private void OnButton(int index)
    {
        // Read before ClosePopup, which replaces the slot arrays and would lose these values.
        string callback = _callbacks[index];
        MonoBehaviour target = _targets[index];
        ClosePopup();
        // Unity's null check also treats a destroyed target as null, so such a button only closes
        // the popup.
        if (string.IsNullOrEmpty(callback) || target == null)
        {
            return;
        }
        target.Invoke(callback, 0f);
    }
}
