using UnityEngine;

// Drives the player car along +z in the level root: the launch through the billboard, then the
// run (speed, nitro, steering, corners) stepped by Level.Update while the game is in GS_Play.
public class CarController : MonoBehaviour
{
    public enum CarCorneringState
    {
        None = 0,
        InLiveCornerZone = 1
    }

    public float _speed = 30f;

    public float _nitrogenSpeed = 50f;

    // Speed fraction kept inside a corner zone.
    public float _cornerSpeedRate = 0.8f;

    public float _launchSpeed = 25f;

    // Where the car waits before the launch (level-root z); the launch ends at z 0.
    public float _launchStartZ = -40f;

    // A left or right key press or swipe moves the car one lane over; it slides there at
    // _steerSpeed. The jolt throws off one mutant holding on to the car.
    public float _laneWidth = 3f;

    public float _steerSpeed = 8f;

    // Horizontal screen distance a touch must travel to count as a swipe.
    public float _swipeMinDistance = 80f;

    public float _roadHalfWidth = 6f;

    public GameObject _nosEffect;

    public SfxPlayer _crashSfx;

    public SfxPlayer _nitroSfx;

    private CarState _carState;

    private Level _level;

    private bool _physics;

    private bool _launching;

    private Vector3 _localVelocity;

    private float _targetX;

    private Vector2 _touchStart;

    private CarCorneringState _corneringState;

    private TurnTypes _cornerType;

    public CarState SelfCarState
    {
        get
        {
            if (_carState == null)
            {
                _carState = GetComponent<CarState>();
            }
            return _carState;
        }
    }

    public Vector3 LocalVelocity => _localVelocity;

    public CarCorneringState CorneringState => _corneringState;

    public TurnTypes CornerType => _cornerType;

    public void Init()
    {
        _carState = GetComponent<CarState>();
    }

    public void SetLevel(Level level)
    {
        _level = level;
    }

    // A new run: parked at the launch start, weapon remounted.
    public void Reset()
    {
        transform.localPosition = new Vector3(0f, 0f, _launchStartZ);
        transform.localRotation = Quaternion.identity;
        Reset(useSuperFortressWeapon: true);
    }

    // Clears the driving state. With useSuperFortressWeapon the on-car weapon is mounted back on
    // the car (it may have been detached by Game.StartDisposeWeaponAnimation).
    public void Reset(bool useSuperFortressWeapon)
    {
        _launching = false;
        _localVelocity = Vector3.zero;
        _targetX = transform.localPosition.x;
        _corneringState = CarCorneringState.None;
        _cornerType = TurnTypes.None;
        PrepareNOSEffect(false);
        if (useSuperFortressWeapon && Game.Instance.Fcs != null)
        {
            Game.Instance.Fcs.GetUsingOnCarWeapon().Remount();
        }
    }

    public void Revive()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(0f, 0f, p.z);
        transform.localRotation = Quaternion.identity;
        _targetX = 0f;
    }

    // Off: the car stays where it is. On: the launch starts.
    public void EnablePhysics(bool action)
    {
        _physics = action;
        _launching = action;
        if (!action)
        {
            _localVelocity = Vector3.zero;
        }
    }

    public void PrepareNOSEffect(bool on)
    {
        if (_nosEffect != null)
        {
            _nosEffect.SetActiveRecursively(on);
        }
        if (on && _nitroSfx != null)
        {
            _nitroSfx.Play();
        }
    }

    public void OnCrash()
    {
        if (_crashSfx != null)
        {
            _crashSfx.Play();
        }
        Game.Instance.MainCamera.GetComponent<CarCamera>().Shake();
    }

    void Update()
    {
        if (!_launching || !_physics || Game.Instance.IsPause())
        {
            return;
        }
        Vector3 p = transform.localPosition;
        p.z += _launchSpeed * Time.deltaTime;
        _localVelocity = new Vector3(0f, 0f, _launchSpeed);
        if (p.z >= 0f)
        {
            p.z = 0f;
            _launching = false;
        }
        transform.localPosition = p;
        if (!_launching)
        {
            // The launch is over: the run begins.
            SelfCarState.BeginRun();
            Game.Instance.PlayerGoNormal();
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenStart();
            }
        }
    }

    // One frame of the run (called by Level.Update in GS_Play).
    public void UpdateRun()
    {
        if (SelfCarState.State == CarState.EState.Death)
        {
            _localVelocity = Vector3.zero;
            return;
        }
        if (!SelfCarState.IsUsingNitrogen && _nosEffect != null && _nosEffect.active)
        {
            PrepareNOSEffect(false);
        }
        int lane = ReadLaneChange();
        if (lane != 0)
        {
            _targetX = Mathf.Clamp(_targetX + lane * _laneWidth, -_roadHalfWidth, _roadHalfWidth);
            MutantManager.Instance.ShakeOff();
        }
        LevelData.CornerData corner = _level != null ? _level.GetCorner(SelfCarState.Distance) : null;
        if (corner != null)
        {
            _corneringState = CarCorneringState.InLiveCornerZone;
            _cornerType = corner.Type;
        }
        else
        {
            _corneringState = CarCorneringState.None;
        }
        float speed = SelfCarState.IsUsingNitrogen ? _nitrogenSpeed : _speed;
        if (corner != null)
        {
            speed *= _cornerSpeedRate;
        }
        float dx = _targetX - transform.localPosition.x;
        float steer = Mathf.Abs(dx) < 0.01f ? 0f : Mathf.Sign(dx) * _steerSpeed;
        _localVelocity = new Vector3(steer, 0f, speed);
        Vector3 p = transform.localPosition + _localVelocity * Time.deltaTime;
        if (Mathf.Abs(_targetX - p.x) > Mathf.Abs(dx) || Mathf.Sign(_targetX - p.x) != Mathf.Sign(dx))
        {
            p.x = _targetX;
        }
        transform.localPosition = p;
    }

    // -1 or 1 for a lane change asked this frame (arrow or A/D key, or a sideways swipe), else 0.
    private int ReadLaneChange()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            return -1;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            return 1;
        }
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                _touchStart = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Vector2 move = touch.position - _touchStart;
                if (Mathf.Abs(move.x) >= _swipeMinDistance && Mathf.Abs(move.x) > Mathf.Abs(move.y))
                {
                    return move.x < 0f ? -1 : 1;
                }
            }
        }
        return 0;
    }
}
