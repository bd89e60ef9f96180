// Stand-in for the Unity engine's Application (not the real engine): paths from settings, scene loads handed to the host's scene builder.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Unknown = 42
    }

    public static class Application
    {
        internal static int _loadedLevel;
        internal static string _loadedLevelName = "";

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }

        public static string persistentDataPath
        {
            get
            {
                string p = Engine.PersistentDataPath;
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string streamingAssetsPath { get { return Engine.StreamingAssetsPath; } }
        public static string dataPath { get { return System.AppContext.BaseDirectory; } }
        public static string temporaryCachePath { get { return Path.Combine(Engine.PersistentDataPath, "cache"); } }

        public static int loadedLevel { get { return _loadedLevel; } }
        public static string loadedLevelName { get { return _loadedLevelName; } }
        public static bool isLoadingLevel { get { return Engine._pendingLoad != null || Engine._loading; } }

        // Scheduled: applied at the start of the next frame.
        public static void LoadLevel(string name)
        {
            Engine.ScheduleLoad(name);
        }

        public static void LoadLevel(int index)
        {
            string name = Engine.LevelName(index);
            if (name == null)
            {
                Debug.LogError("Level " + index + " is not known");
                return;
            }
            LoadLevel(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.ScheduleLoad(name);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            string name = Engine.LevelName(index);
            if (name == null)
            {
                Debug.LogError("Level " + index + " is not known");
                return null;
            }
            return LoadLevelAsync(name);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Engine.OpenedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        internal static void ResetState()
        {
            _loadedLevel = 0;
            _loadedLevelName = "";
            targetFrameRate = -1;
        }
    }
}
