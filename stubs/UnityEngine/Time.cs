// Stand-in for the Unity engine's Time (not the real engine): simulated time, 1/60 s a frame.
namespace UnityEngine
{
    /// <summary>
    /// Simulated clock that nothing in this class advances; Reset restores start values, and
    /// realtimeSinceStartup returns simulated unscaled time, not wall-clock time as in Unity.
    /// </summary>
    public static class Time
    {
        internal static float _deltaTime = Engine.FrameDelta;
        internal static float _unscaledDeltaTime = Engine.FrameDelta;
        internal static double _time;
        internal static double _unscaledTime;
        internal static double _fixedTime;
        internal static float _timeScale = 1f;
        internal static int _frameCount;

        public static float deltaTime { get { return _deltaTime; } }
        public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
        public static float time { get { return (float)_time; } }
        public static float realtimeSinceStartup { get { return (float)_unscaledTime; } }
        public static int frameCount { get { return _frameCount; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            _deltaTime = Engine.FrameDelta;
            _unscaledDeltaTime = Engine.FrameDelta;
            _time = 0.0;
            _unscaledTime = 0.0;
            _fixedTime = 0.0;
            _timeScale = 1f;
            _frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
