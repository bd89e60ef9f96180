// Stand-in for the Unity engine's Screen (not the real engine): a 960x640 landscape screen.
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
