// Stand-in for the Android notifications plug-in (not the real plug-in): keeps the on/off state.
using UnityEngine;

public static class ANotificationManager
{
    /// <summary>Whether notifications would be posted.</summary>
    public static bool Enabled { get; private set; }

    public static void Init(bool enabled, bool debug, string serverSku, string registrationSku)
    {
        Enabled = enabled;
        Debug.Log("[ANotificationManager] Init enabled=" + enabled);
    }

    public static void ToggleEnabled(bool enabled)
    {
        Enabled = enabled;
        Debug.Log("[ANotificationManager] enabled=" + enabled);
    }
}
