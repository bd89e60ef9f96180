// Stand-in for the EZ GUI UI kit's UIManager (not the real kit).
using UnityEngine;

public class UIManager : MonoBehaviour
{
    static UIManager _instance;

    public Camera uiCamera;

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
