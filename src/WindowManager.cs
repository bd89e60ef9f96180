/*
 * Records open windows as a list of id and object pairs. OpenWindow only records an entry and does
 * not activate anything. CloseWindow and CloseAllWindows also deactivate the windows. IsShowing
 * answers for any window at all or for one id.
 */
using System.Collections.Generic;
using UnityEngine;

// Keeps track of the modal windows (popups) on screen, each under an id (the popup's title).
public class WindowManager : MonoBehaviour
{
    private static WindowManager _instance;

    /// <summary>
    /// This is a list, not a dictionary, so the same id can be registered more than once;
    /// IsShowing(id) stays true while any of those entries remains.
    /// </summary>
    private readonly List<KeyValuePair<string, GameObject>> _windows = new List<KeyValuePair<string, GameObject>>();

    public static WindowManager Instance
    {
        get
        {
            // Searched for in the scene when Awake has not run yet or the stored instance was
            // destroyed.
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(WindowManager)) as WindowManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void OpenWindow(string id, GameObject window)
    {
        _windows.Add(new KeyValuePair<string, GameObject>(id, window));
    }

    public void CloseWindow(GameObject window)
    {
        // Removes every entry for this object, whatever id it was registered under.
        _windows.RemoveAll(w => w.Value == window);
        window.SetActiveRecursively(false);
    }

    public void CloseAllWindows()
    {
        foreach (KeyValuePair<string, GameObject> window in _windows)
        {
            // Skips windows that were destroyed after they were registered.
            if (window.Value != null)
            {
                window.Value.SetActiveRecursively(false);
            }
        }
        _windows.Clear();
    }

    public bool IsShowing()
    {
        return _windows.Count > 0;
    }

    public bool IsShowing(string id)
    {
        return _windows.Exists(w => w.Key == id);
    }
}
