using LitJson;
using UnityEngine;

// Per-build ids handed to the ad, offer and notification plug-ins, read from
// Resources/SdkIds.json (placeholders, no real keys).
public static class LocalizationHelper
{
    private static JsonData _ids;

    private static string Get(string key)
    {
        if (_ids == null)
        {
            TextAsset asset = Resources.Load("SdkIds") as TextAsset;
            _ids = JsonMapper.ToObject(asset.text);
        }
        return (string)_ids[key];
    }

    public static string getTapjoyAppID => Get("TapjoyAppID");

    public static string getTapjoySecretkey => Get("TapjoySecretKey");

    public static string getTapjoyPPAID => Get("TapjoyPPAID");

    public static string getPlayHavenAppID => Get("PlayHavenAppID");

    public static string getPlayHavenSecretkey => Get("PlayHavenSecretKey");

    public static string getServerNotificationSKU => Get("ServerNotificationSKU");
}
