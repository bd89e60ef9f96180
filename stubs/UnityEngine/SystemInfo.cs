// Stand-in for the Unity engine's SystemInfo (not the real engine): this machine's processor count, an Android-like device otherwise.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int processorCount { get { return Environment.ProcessorCount; } }

        public static string operatingSystem
        {
            get { return Environment.GetEnvironmentVariable("GAME_OS") ?? "Android OS 4.4 / API-19"; }
        }

        public static string deviceModel { get { return "Generic Android device"; } }
        public static string deviceName { get { return "device"; } }
        public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "00000000000000000000000000000001"; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "Generic GPU"; } }
    }
}
