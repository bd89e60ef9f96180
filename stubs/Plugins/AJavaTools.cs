// Stand-in for the Android device-tools plug-in (not the real plug-in): build settings, device
// facts and native alert dialogs.
using System;
using UnityEngine;

public static class AJavaTools
{
    const string FirstLaunchKey = "AJavaTools.FirstLaunchDone";

    static string _alertReceiver;

    /// <summary>Host-facing: true while a native alert waits for an answer.</summary>
    public static bool AlertShowing { get; private set; }

    /// <summary>Host-facing: title and message of the last alert shown.</summary>
    public static string AlertTitle { get; private set; }
    public static string AlertMessage { get; private set; }

    /// <summary>From env GAME_BUILD_TYPE, "google" by default (also "amazon").</summary>
    public static string GetBuildType()
    {
        string buildType = Environment.GetEnvironmentVariable("GAME_BUILD_TYPE");
        return string.IsNullOrEmpty(buildType) ? "google" : buildType;
    }

    /// <summary>A build property; BUILD_TYPE is the build type, others are not set (null).</summary>
    public static string GetProperty(string name)
    {
        return name == "BUILD_TYPE" ? GetBuildType() : null;
    }

    public static string GetPackageName()
    {
        return "com.example.wasteland";
    }

    /// <summary>True on the first call ever on this device (remembered in PlayerPrefs).</summary>
    public static bool IsFirstLaunch()
    {
        if (PlayerPrefs.HasKey(FirstLaunchKey))
        {
            return false;
        }
        PlayerPrefs.SetInt(FirstLaunchKey, 1);
        PlayerPrefs.Save();
        return true;
    }

    public static bool IsRooted()
    {
        return false;
    }

    public static bool IsTablet()
    {
        return false;
    }

    public static void LogFlurryOBB()
    {
        Debug.Log("[AJavaTools] LogFlurryOBB: no expansion file");
    }

    public static void LogFlurryDataRestored()
    {
        Debug.Log("[AJavaTools] LogFlurryDataRestored: no backup restored");
    }

    public static void RequestRestoreIfNoData()
    {
        Debug.Log("[AJavaTools] RequestRestoreIfNoData: no backup service");
    }

    public static void SetDebug(bool debug)
    {
        Debug.Log("[AJavaTools] SetDebug " + debug);
    }

    public static void VerifySignature()
    {
        Debug.Log("[AJavaTools] VerifySignature");
    }

    /// <summary>Shows a two-button alert; the answer goes to receiver (see AnswerAlert/CancelAlert).</summary>
    public static void ShowAlert(string receiver, string title, string message, string ok, string cancel)
    {
        _alertReceiver = receiver;
        AlertTitle = title;
        AlertMessage = message;
        AlertShowing = true;
        Debug.Log("[AJavaTools] Alert: " + title + " / " + message + " [" + ok + "] [" + cancel + "]");
    }

    /// <summary>Host-facing: a button of the alert is pressed; sends onAlertClick("OK" or "CANCEL") now.</summary>
    public static void AnswerAlert(bool ok)
    {
        CloseAlert("onAlertClick", ok ? "OK" : "CANCEL");
    }

    /// <summary>Host-facing: the alert is dismissed with the back key; sends onAlertCancel now.</summary>
    public static void CancelAlert()
    {
        CloseAlert("onAlertCancel", "");
    }

    static void CloseAlert(string method, string arg)
    {
        if (!AlertShowing)
        {
            return;
        }
        AlertShowing = false;
        NativeMessages.SendNow(_alertReceiver, method, arg);
    }
}
