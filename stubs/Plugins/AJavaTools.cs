// Stand-in for the Android device-tools plug-in (not the real plug-in).
using System;
using UnityEngine;

public static class AJavaTools
{
    const string FirstLaunchKey = "AJavaTools.FirstLaunchDone";

    static string _alertReceiver;

    static bool _alertShowing;

    public static string GetBuildType()
    {
        string buildType = Environment.GetEnvironmentVariable("GAME_BUILD_TYPE");
        return string.IsNullOrEmpty(buildType) ? "google" : buildType;
    }

    public static string GetProperty(string name)
    {
        return name == "BUILD_TYPE" ? GetBuildType() : null;
    }

    public static string GetPackageName()
    {
        return "com.example.wasteland";
    }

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

    public static void ShowAlert(string receiver, string title, string message, string ok, string cancel)
    {
        _alertReceiver = receiver;
        _alertShowing = true;
        Debug.Log("[AJavaTools] Alert: " + title + " / " + message + " [" + ok + "] [" + cancel + "]");
    }

    // Host-facing: presses a button of the alert; sends onAlertClick now.
    public static void AnswerAlert(bool ok)
    {
        if (!_alertShowing)
        {
            return;
        }
        _alertShowing = false;
        NativeMessages.SendNow(_alertReceiver, "onAlertClick", ok ? "OK" : "CANCEL");
    }
}
