// Stand-in for the Unity engine's Input (not the real engine): touches and keys are fed by the host, one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Began, Moved and Ended are defined, while Unity also has Stationary as 2 and Canceled
    /// as 4.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Queue<Touch> _queuedTouches = new Queue<Touch>();
        static readonly List<KeyCode> _queuedKeys = new List<KeyCode>();
        static Touch[] _touches = new Touch[0];
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        static Vector2 _lastTouchPosition;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

        // --- host side ---

        // Queues a touch for a coming frame: each frame takes the next queued touch (finger 0).
        public static void SimulateTouch(Vector2 position, TouchPhase phase)
        {
            Touch t = new Touch();
            t.fingerId = 0;
            t.position = position;
            t.phase = phase;
            // Every simulated touch reports a tapCount of 1, whereas Unity counts quick successive
            // taps.
            t.tapCount = 1;
            _queuedTouches.Enqueue(t);
        }

        // The key is down (GetKeyDown/GetKey) in the next frame and released (GetKeyUp) in the frame after.
        public static void SimulateKey(KeyCode key)
        {
            _queuedKeys.Add(key);
        }

        internal static void Reset()
        {
            _queuedTouches.Clear();
            _queuedKeys.Clear();
            _touches = new Touch[0];
            _down.Clear();
            _held.Clear();
            _up.Clear();
            _lastTouchPosition = Vector2.zero;
            multiTouchEnabled = true;
            acceleration = new Vector3(0f, 0f, -1f);
        }

        internal static void NextFrame()
        {
            _up.Clear();
            foreach (KeyCode k in _held)
            {
                _up.Add(k);
            }
            _held.Clear();
            _down.Clear();
            foreach (KeyCode k in _queuedKeys)
            {
                _down.Add(k);
                _held.Add(k);
                _up.Remove(k);
            }
            _queuedKeys.Clear();

            if (_queuedTouches.Count > 0)
            {
                // At most one touch is exposed per frame whatever multiTouchEnabled says, while
                // Unity reports every finger on the screen.
                Touch t = _queuedTouches.Dequeue();
                t.deltaPosition = t.phase == TouchPhase.Began ? Vector2.zero : t.position - _lastTouchPosition;
                t.deltaTime = Time.unscaledDeltaTime;
                _lastTouchPosition = t.position;
                _touches = new[] { t };
            }
            else
            {
                _touches = new Touch[0];
            }
        }

        // --- game side ---

        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static int touchCount { get { return _touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
    }
}
