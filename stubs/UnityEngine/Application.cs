// Stand-in for the Unity engine's Application (not the real engine): paths from settings, scene loads handed to the host's scene builder.
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        internal static string _loadedLevelName = "";

        public static int targetFrameRate { get; set; } = -1;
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
        public static string loadedLevelName { get { return _loadedLevelName; } }

        // Scheduled: applied at the start of the next frame.
        public static void LoadLevel(string name)
        {
            Engine.ScheduleLoad(name);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        internal static void ResetState()
        {
            _loadedLevelName = "";
            targetFrameRate = -1;
        }
    }
}
