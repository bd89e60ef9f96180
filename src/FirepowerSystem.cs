/*
 * Fires the helicopter's burst at the player's car. Init must run first to find the HelicopterAI
 * owner. LockingTarget then takes the player as the target, and Attack arms a burst whose first
 * shot goes out on the next FixedUpdate. Shots are _shotInterval apart and wait while the game is
 * paused, and after the last one the object gets an AttackFinished message.
 */
using UnityEngine;

// The helicopter's gun.
public class FirepowerSystem : MonoBehaviour
{
    public float _lockingTime = 1.5f;

    public int _shotsPerAttack = 5;

    public float _shotInterval = 0.2f;

    public float _damagePerShot = 4f;

    public float _hitHalfWidth = 2.5f;

    private HelicopterAI _owner;

    private CarController _target;

    private int _shotsLeft;

    private float _nextShotTime;

    public void Init()
    {
        _owner = GetComponent<HelicopterAI>();
    }

    public void Reset()
    {
        _target = null;
        _shotsLeft = 0;
    }

    public float GetCurWeaponLockingTime()
    {
        return _lockingTime;
    }

    public void LockingTarget()
    {
        _target = Game.Instance.Player;
    }

    public void Attack()
    {
        _shotsLeft = _shotsPerAttack;
        _nextShotTime = Time.time;
    }

    void FixedUpdate()
    {
        if (_shotsLeft == 0 || Game.Instance.IsPause() || Time.time < _nextShotTime)
        {
            return;
        }
        // Shot down (or gone) in the middle of a burst: the rest is not fired.
        if (_owner.State != HelicopterAI.EState.Attack)
        {
            _shotsLeft = 0;
            return;
        }
        _shotsLeft--;
        _nextShotTime = Time.time + _shotInterval;
        // A shot hits only if the car's local x is within _hitHalfWidth of the aimed x; for
        // example, 2.5 around an aim of 0 covers -2.5 to 2.5.
        if (Mathf.Abs(_target.transform.localPosition.x - _owner.AttackTargetPos.x) <= _hitHalfWidth)
        {
            _target.SelfCarState.OnDamage(_damagePerShot, PlayerDeathType.Helicopter);
        }
        if (_shotsLeft == 0)
        {
            SendMessage("AttackFinished");
        }
    }
}
