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
    }
}
