// Stand-in for the cloud-storage plug-in (not the real plug-in): a folder, env GAME_CLOUD_PATH or <persistentDataPath>/../cloud.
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

    public static string ConvertLocalPathToCloudPath(string localPath)
    {
        return System.IO.Path.Combine(CloudFolder, System.IO.Path.GetFileName(localPath));
    }

    public static void FindFilePathInCloud(string fileName, Action<FileData> callback)
    {
        string path = System.IO.Path.Combine(CloudFolder, fileName);
        bool exists = File.Exists(path);
        callback(new FileData(exists ? path : null, exists, null));
    }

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
