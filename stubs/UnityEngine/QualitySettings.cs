// Stand-in for the Unity engine's QualitySettings (not the real engine): three levels, the game picks 1 or 2.
namespace UnityEngine
{
    public static class QualitySettings
    {
        const int DefaultLevel = 2;
        static int _level = DefaultLevel;

        public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index)
        {
            _level = Mathf.Clamp(index, 0, names.Length - 1);
        }

        internal static void ResetState()
        {
            _level = DefaultLevel;
        }
    }
}
