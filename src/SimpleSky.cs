using UnityEngine;

// The run's sky: stays centred on the camera along the road; hidden in the main menu where the
// start ground has its own sky dome.
public class SimpleSky : MonoBehaviour
{
    private static SimpleSky _instance;

    public static SimpleSky Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(SimpleSky)) as SimpleSky;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Show()
    {
        SetChildren(true);
    }

    public void Hide()
    {
        SetChildren(false);
    }

    private void SetChildren(bool on)
    {
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            transform.GetChild(i).gameObject.SetActiveRecursively(on);
        }
    }

    void LateUpdate()
    {
        Camera camera = Game.Instance != null ? Game.Instance.MainCamera : null;
        if (camera != null)
        {
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x, p.y, camera.transform.position.z);
        }
    }
}
