// Stand-in for the push-notifications plug-in (not the real plug-in).
using UnityEngine;

public class PushNotifications
{
    static PushNotifications _instance;

    public static PushNotifications GetInstance()
    {
        if (_instance == null)
        {
            _instance = new PushNotifications();
        }
        return _instance;
    }

    public void ClearRemoteNotifications()
    {
        Debug.Log("[PushNotifications] remote notifications cleared");
    }

    public void SetBadgeNumber(int number)
    {
    }
}
