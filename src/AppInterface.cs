using System.IO;
using UnityEngine;

// Bridge to the device's native side. Here there is no native renderer for friend names, so the
// texture path is only worked out and logged.
public static class AppInterface
{
    public static string GetPlayerNameTexturePath(string alias)
    {
        string path = Path.Combine(Application.persistentDataPath, "names", alias + ".png");
        Debug.Log("AppInterface: player name texture for " + alias + " -> " + path);
        return path;
    }
}
