/*
 * Moves one mutant through its life. Init puts it in Run, and UpdateRun, stepped each frame by
 * MutantManager, moves it toward the car along -z until it comes within _reachX and _reachZ.
 * MeetCar then either mounts it on a free car anchor taken from MutantManager or makes it hit the
 * car and die. While mounted it drains car HP every frame. Once HP drops to zero, Die frees its
 * anchor, drops it onto the level root and reports the kill to MutantManager.
 */
using UnityEngine;

// A mutant on the road: runs at the car, then holds an anchor on it or hits it and dies.
public class Mutant : MonoBehaviour
{
    public enum EState
    {
        None = 0,
        Run = 1,
        Mount = 2,
        Die = 3
    }

    // Reach (x and z) at which the car meets the mutant.
    public float _reachX = 2.5f;

    public float _reachZ = 1.5f;

    private MutantData _data;

    private EState _state = EState.None;

    private float _hp;

    private float _anchorPos;

    public MutantData Data => _data;

    public EState State => _state;

    public float HP => _hp;

    public bool IsMountOnCar => _state == EState.Mount;

    // The car anchor it holds (1 and up while mounted, 0 otherwise).
    public float AnchorPos => _anchorPos;

    public float Distance
    {
        // While mounted the mutant rides with the car, so its run distance is the car's. Otherwise
        // it is the car's BaseDistance plus its own local z under the level root.
        get
        {
            if (_state == EState.Mount)
            {
                return Game.Instance.Player.SelfCarState.Distance;
            }
            return Game.Instance.Player.SelfCarState.BaseDistance + transform.localPosition.z;
        }
    }

    public bool HasMeetIt { get; set; }

    public bool HasTriggerMeetTutorial { get; set; }

    public bool HasTriggerStayTutorial { get; set; }

    public bool HasHandleMountOnCar { get; set; }

    public void Init(MutantData data)
    {
        _data = data;
        _hp = data._hp;
        _state = EState.Run;
        _anchorPos = 0f;
        HasMeetIt = false;
        HasTriggerMeetTutorial = false;
        HasTriggerStayTutorial = false;
        HasHandleMountOnCar = false;
    }

    public void OnReceiveBombDamage(Vector3 position, float damage)
    {
        OnDamage(damage);
    }

    public void OnDamage(float damage)
    {
        // Only a running or mounted mutant takes damage, so a dead one cannot die twice or report
        // a second kill.
        if (_state != EState.Run && _state != EState.Mount)
        {
            return;
        }
        _hp -= damage;
        if (_hp <= 0f)
        {
            Die();
        }
    }

    private void Die()
    {
        // The mounted check must be read before the state becomes Die, or the anchor would never
        // be freed.
        bool wasMounted = _state == EState.Mount;
        _state = EState.Die;
        if (wasMounted)
        {
            // Left on the road where the car was.
            Vector3 p = transform.position;
            transform.parent = Game.Instance.LevelRootTransform;
            transform.position = new Vector3(p.x, 0f, p.z);
            MutantManager.Instance.FreeSlot(_anchorPos);
            _anchorPos = 0f;
        }
        MutantManager.Instance.OnMutantKilled(this);
    }

    // One frame of the run, stepped by MutantManager.
    public void UpdateRun(CarController car)
    {
        if (_state == EState.Run)
        {
            Vector3 p = transform.localPosition;
            // Speed is per second and scaled by frame time: at _speed 10 and a 0.02 s frame it
            // moves 0.2 units toward -z.
            p.z -= _data._speed * Time.deltaTime;
            transform.localPosition = p;
            Vector3 d = car.transform.localPosition - p;
            if (Mathf.Abs(d.z) < _reachZ && Mathf.Abs(d.x) < _reachX)
            {
                MeetCar(car);
            }
        }
        else if (_state == EState.Mount)
        {
            car.SelfCarState.OnDamage(_data._damagePerSecond * Time.deltaTime, PlayerDeathType.Mutant);
        }
    }

    private void MeetCar(CarController car)
    {
        // An Explosion mutant never asks for an anchor. Slot 0 means no anchor, so it falls
        // through to the hit.
        float slot = _data.Type == MutantTypes.Explosion ? 0f : MutantManager.Instance.TakeSlot();
        if (slot > 0f)
        {
            _state = EState.Mount;
            _anchorPos = slot;
            transform.parent = car.transform;
            transform.localPosition = MutantManager.Instance.SlotPosition(slot);
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenOnCar();
            }
            return;
        }
        car.SelfCarState.OnDamage(_data._hitDamage, _data.Type == MutantTypes.Explosion ? PlayerDeathType.Explosion : PlayerDeathType.Mutant);
        car.OnCrash();
        // HP is zeroed before Die, so HP reads 0 after a death by hitting the car.
        _hp = 0f;
        Die();
    }
}
