// Stand-in for the Unity engine's Debug (not the real engine): writes to Engine.LogWriter (stdout); errors are counted.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Set by the GAME_DEBUG_BUILD environment variable; Unity reports whether the player
            // is a development build.
            get { return Environment.GetEnvironmentVariable("GAME_DEBUG_BUILD") == "1"; }
        }

        public static void Log(object message)
        {
            Engine.LogWriter.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Engine.LogWriter.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Engine.RecordError("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.RecordError("Exception: " + exception);
        }
    }
}
