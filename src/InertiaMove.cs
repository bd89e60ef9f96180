/*
 * Moves the object each physics step along the direction given to Init, decaying its speed and,
 * with UseGravity, adding fall speed. On reaching y 0 it clamps there, stops and sends OnGround to
 * the object. Nothing moves until Init is called, and disabling the object stops it.
 */
using UnityEngine;

// Keeps an object moving after its drive stops; sends "OnGround" on reaching y 0.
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
        // Speed loses SlowDownRate of itself per second: with rate 0.5 and dt 0.02, 10 becomes
        // 9.9. Max keeps a rate above 1/dt from making speed negative.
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
