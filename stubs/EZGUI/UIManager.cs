// Stand-in for the EZ GUI UI kit's UIManager (not the real kit).
using UnityEngine;

/// <summary>The kit's manager object; it knows the camera that draws the UI.</summary>
public class UIManager : MonoBehaviour
{
    static UIManager _instance;

    public Camera uiCamera;

    /// <summary>The UI camera of the scene's UIManager (null when there is none).</summary>
    public static Camera mainCamera
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(UIManager)) as UIManager;
            }
            return _instance != null ? _instance.uiCamera : null;
        }
    }
}
