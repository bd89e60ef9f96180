using UnityEngine;

// Turns the first touch into a swipe or a tap when it ends and hands it to every active
// IInputInterface page under this object.
public class Gesture : MonoBehaviour
{
    public enum Direction
    {
        None,
        Up,
        Down,
        Left,
        Right,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight,
    }

    // direction is None for a tap. distance is in pixels, speed in pixels per second.
    public struct GestureData
    {
        public Direction direction;
        public float speed;
        public float distance;

        public GestureData(Direction direction, float speed)
        {
            this.direction = direction;
            this.speed = speed;
            distance = 0;
        }
    }

    // A touch that moves less than this is a tap.
    public float _minSwipeDistance = 20f;

    private bool _tracking;
    private Vector2 _startPosition;
    private float _startTime;

    private void Update()
    {
        if (Input.touchCount == 0)
            return;

        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            _tracking = true;
            _startPosition = touch.position;
            _startTime = Time.realtimeSinceStartup;
        }
        else if (touch.phase == TouchPhase.Ended && _tracking)
        {
            _tracking = false;
            Vector2 delta = touch.position - _startPosition;
            float distance = delta.magnitude;
            float duration = Mathf.Max(Time.realtimeSinceStartup - _startTime, 1f / 60f);

            GestureData data = new GestureData(Direction.None, 0);
            if (distance >= _minSwipeDistance)
            {
                data.direction = GetDirection(delta);
                data.speed = distance / duration;
                data.distance = distance;
            }
            Send(data);
        }
    }

    // Eight 45-degree sectors; screen y grows upwards.
    private static Direction GetDirection(Vector2 delta)
    {
        float angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        if (angle < 0)
            angle += 360f;

        int sector = (int)((angle + 22.5f) / 45f) % 8;
        switch (sector)
        {
            case 0: return Direction.Right;
            case 1: return Direction.UpRight;
            case 2: return Direction.Up;
            case 3: return Direction.UpLeft;
            case 4: return Direction.Left;
            case 5: return Direction.DownLeft;
            case 6: return Direction.Down;
            default: return Direction.DownRight;
        }
    }

    private void Send(GestureData data)
    {
        foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
        {
            IInputInterface page = behaviour as IInputInterface;
            if (page != null)
            {
                page.setGestureData(data);
            }
        }
    }
}
