// Stand-in for the wallet plug-in's helper component (not the real plug-in): unavailable, nothing shows.
using UnityEngine;

public class GWalletHelper : MonoBehaviour
{
    static string _lastLog;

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

    // The menu calls ShowPrestitial and ShowGGN every frame of its intro: nothing shows, nothing is logged.
    public static void ShowPrestitial()
    {
    }

    public static void ShowGGN()
    {
    }

    public static void HideGGN()
    {
        Log("HideGGN");
    }

    public static void ShowAd(string placement, int x, int y, int gravity)
    {
        Log("ShowAd " + placement);
    }

    public static void HideAd()
    {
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
