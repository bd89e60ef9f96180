using UnityEngine;

/// <summary>
/// Keeps an object moving on after its own drive stops: the speed along the given direction dies
/// away at SlowDownRate per second and, with UseGravity, it falls. On reaching the ground (y 0)
/// it stops and sends "OnGround".
/// </summary>
public class InertiaMove : MonoBehaviour
{
    private const float GRAVITY = 9.8f;

    private Vector3 _dir;

    private float _speed;

    private float _fallSpeed;

    private bool _moving;

    public float SlowDownRate { get; set; }

    public bool UseGravity { get; set; }

    public void Init(Vector3 dir, float speed)
    {
        _dir = dir.normalized;
        _speed = speed;
        _fallSpeed = 0f;
        _moving = true;
    }

    void OnDisable()
    {
        _moving = false;
    }

    void FixedUpdate()
    {
        if (!_moving || Game.Instance.IsPause())
        {
            return;
        }
        float dt = Time.deltaTime;
        _speed = Mathf.Max(0f, _speed - _speed * SlowDownRate * dt);
        if (UseGravity)
        {
            _fallSpeed += GRAVITY * dt;
        }
        Vector3 position = transform.position + _dir * _speed * dt + Vector3.down * _fallSpeed * dt;
        if (position.y <= 0f)
        {
            position.y = 0f;
            _moving = false;
        }
        transform.position = position;
        if (!_moving)
        {
            SendMessage("OnGround");
        }
    }
}
