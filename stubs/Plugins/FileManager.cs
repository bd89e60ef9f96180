// Stand-in for the cloud-storage plug-in (not the real plug-in): the "cloud" is a folder on this
// machine, env GAME_CLOUD_PATH, by default <persistentDataPath>/../cloud.
using System;
using System.IO;
using UnityEngine;

public static class FileManager
{
    public static bool CloudStorageAvailable { get; private set; }

    static string CloudFolder
    {
        get
        {
            string folder = Environment.GetEnvironmentVariable("GAME_CLOUD_PATH");
            if (string.IsNullOrEmpty(folder))
            {
                folder = System.IO.Path.Combine(Application.persistentDataPath, "..", "cloud");
            }
            return System.IO.Path.GetFullPath(folder);
        }
    }

    /// <summary>Cloud storage is available when the cloud folder exists or can be created.</summary>
    public static void CheckCloudStorageAvailability()
    {
        try
        {
            Directory.CreateDirectory(CloudFolder);
            CloudStorageAvailable = true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("[FileManager] cloud folder unavailable: " + e.Message);
            CloudStorageAvailable = false;
        }
    }

    /// <summary>The cloud path for a local file: the same file name in the cloud folder.</summary>
    public static string ConvertLocalPathToCloudPath(string localPath)
    {
        return System.IO.Path.Combine(CloudFolder, System.IO.Path.GetFileName(localPath));
    }

    /// <summary>Looks the file name up in the cloud folder; the callback gets its path and whether it exists.</summary>
    public static void FindFilePathInCloud(string fileName, Action<FileData> callback)
    {
        string path = System.IO.Path.Combine(CloudFolder, fileName);
        bool exists = File.Exists(path);
        callback(new FileData(exists ? path : null, exists, null));
    }

    /// <summary>Reads the cloud file; the callback gets its bytes (null when it cannot be read).</summary>
    public static void LoadFile(string cloudPath, Action<FileData> callback)
    {
        byte[] data = null;
        try
        {
            data = File.ReadAllBytes(cloudPath);
        }
        catch (Exception e)
        {
            Debug.LogWarning("[FileManager] cannot read " + cloudPath + ": " + e.Message);
        }
        callback(new FileData(cloudPath, data != null, data));
    }

    public static void SaveFile(string cloudPath, byte[] data)
    {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(cloudPath));
        File.WriteAllBytes(cloudPath, data);
    }
}
