// Stand-in for the wallet plug-in's helper component (not the real plug-in). The wallet is not
// available: currency calls return false so the game's own profile keeps the currency, and no
// wallet screen (prestitial, network button, ads) ever shows. Game adds it by name.
using UnityEngine;

public class GWalletHelper : MonoBehaviour
{
    static string _lastLog;

    /// <summary>Host-facing: the ad placement the game asked to show (null after HideAd).</summary>
    public static string AdPlacement { get; private set; }

    /// <summary>Host-facing: whether the game asked to show the network button.</summary>
    public static bool GGNRequested { get; private set; }

    public static bool AddCurrency(int amount, string type, string description)
    {
        Log("AddCurrency " + amount + " " + type + " (" + description + "): unavailable");
        return false;
    }

    public static bool SubtractCurrency(int amount, string type, string description)
    {
        Log("SubtractCurrency " + amount + " " + type + " (" + description + "): unavailable");
        return false;
    }

    public static void AddSoftCurrency(int amount, string type, string description)
    {
        Log("AddSoftCurrency " + amount + " " + type + " (" + description + "): unavailable");
    }

    public static void SubtractSoftCurrency(int amount, string type, string description)
    {
        Log("SubtractSoftCurrency " + amount + " " + type + " (" + description + "): unavailable");
    }

    public static bool IsGWalletDisplayActive()
    {
        return false;
    }

    public static void SetupGWallet(string appId)
    {
        Log("SetupGWallet " + appId);
    }

    public static void SetupPrestitial(string background, string benefits, string tier1, string tier2, string tier3, string tier4)
    {
        Log("SetupPrestitial " + background);
    }

    public static void SetupGGN(string game, string buildType, string button, string badge)
    {
        Log("SetupGGN " + game + " " + buildType);
    }

    public static void SetupGGNButton(int width, int height, int gravity, int left, int top, int right, int bottom)
    {
    }

    public static void SetupGGNBadge(int width, int height, int gravity, int left, int top, int right, int bottom)
    {
    }

    public static void ShowPrestitial()
    {
        Log("ShowPrestitial: unavailable");
    }

    public static void ShowGGN()
    {
        GGNRequested = true;
        Log("ShowGGN");
    }

    public static void HideGGN()
    {
        GGNRequested = false;
        Log("HideGGN");
    }

    public static void ShowAd(string placement, int x, int y, int gravity)
    {
        AdPlacement = placement;
        Log("ShowAd " + placement);
    }

    public static void HideAd()
    {
        AdPlacement = null;
        Log("HideAd");
    }

    // The menu calls some of these every frame; a line is logged only when it changes.
    static void Log(string message)
    {
        if (message != _lastLog)
        {
            _lastLog = message;
            Debug.Log("[GWalletHelper] " + message);
        }
    }
}
