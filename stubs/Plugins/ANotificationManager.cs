// Stand-in for the Android notifications plug-in (not the real plug-in): calls are logged.
using UnityEngine;

public static class ANotificationManager
{
    public static void Init(bool enabled, bool debug, string serverSku, string registrationSku)
    {
        Debug.Log("[ANotificationManager] Init enabled=" + enabled);
    }

    public static void ToggleEnabled(bool enabled)
    {
        Debug.Log("[ANotificationManager] enabled=" + enabled);
    }
}
