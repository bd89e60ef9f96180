/*
 * Three types live here. FragmentDie flings a set of child transforms outward in a cone around a
 * given direction and steps their flight at a fixed interval, with gravity bending each direction,
 * air friction and ground bounces, until every piece has stopped and the object goes back to
 * Spawner. AttackInfo is a plain holder for a side flag, a count and drag attack data.
 * HelicopterAI runs an enemy helicopter as a state machine from FixedUpdate: Prepare climbs to
 * hover height, GotoTarget flies to a point ahead of the target and turns to face it, and Stay,
 * Consideration, PrepareAttack and Attack then cycle on timers while it keeps pace beside the
 * target, until Leave or Death sends it back to Idle. Data must be assigned after Awake and before
 * Init, because Reset reads both Data and the FirepowerSystem that Init fetches. After each state
 * update, body tilt, shake and rotor spin are worked out from the position change since the
 * previous step.
 */
using UnityEngine;

[System.Serializable]
public class ObjInfo
{
    public Transform _targetObjTR;
    public float _speed;
    public bool _enable;
    public Vector3 _dir = Vector3.zero;
}

public class FragmentDie : MonoBehaviour
{
    /// <summary>
    /// SwitchOn builds one ObjInfo per entry, in the same order.
    /// </summary>
    public Transform[] _fragmentTRs;

    /// <summary>
    /// Time.time of the last simulation step. It starts at 0, so the first step comes once
    /// Time.time passes _intervalTime.
    /// </summary>
    float _lastUpdateTime;
    ObjInfo[] _objInfos;
    public float _intervalTime = 0.1f;
    public float _fallSpeed = 1;
    /// <summary>
    /// Each bounce multiplies the speed by this, so 0.5 turns a speed of 60 into 30.
    /// </summary>
    public float _reboundReduction = 0.5f;
    /// <summary>
    /// Subtracted from speed per second of simulated time. At 0.2 with a step of 0.1 that is 0.02
    /// per step.
    /// </summary>
    public float _airFriction = 0.2f;
    public float _speed = 60;
    /// <summary>
    /// SwitchOn picks a pitch between -_maxFlyAngle and -_minFlyAngle. A negative X Euler angle
    /// tilts upward, so pieces leave 30 to 60 degrees above the launch direction.
    /// </summary>
    public float _maxFlyAngle = 60;
    public float _minFlyAngle = 30;
    /// <summary>
    /// Full width of the sideways spread, centred on the launch direction: 40 gives a yaw between
    /// -20 and 20.
    /// </summary>
    public float _horizontalAngle = 40;
    public bool _simulate = false;

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void FixedUpdate()
    {
        // Inspector toggle that fires one run with fixed arguments and then clears itself, so it
        // triggers only once per tick.
        if (_simulate)
        {
            _simulate = false;
            SwitchOn(new Vector3(0, 0, 0.999f).normalized, 80289.16f);
        }

        // Steps run at most once per _intervalTime, and each step advances by _intervalTime, or by
        // one frame's time when that is longer.
        if (Time.time > _lastUpdateTime + _intervalTime)
        {
            _lastUpdateTime = Time.time;
            if (_objInfos != null)
            {
                // allStopped stays true only when no fragment is still enabled, and then the whole object
                // goes back to Spawner. Before SwitchOn, _objInfos is null and nothing happens.
                bool allStopped = true;
                for (int i = 0; i < _objInfos.Length; ++i)
                {
                    // Disabled fragments are skipped and stay where they came to rest.
                    if (_objInfos[i]._enable)
                    {
                        SimulateOne(ref _objInfos[i]);
                        allStopped = false;
                    }
                }
                if (allStopped)
                {
                    Spawner.Destroy(gameObject);
                }
            }
        }

    }

    /// <summary>
    /// Splits the vector into its unit direction and its length and passes both to the other
    /// overload.
    /// </summary>
    public void SwitchOn(Vector3 force)
    {
        SwitchOn(force.normalized, force.magnitude);
    }

    /// <summary>
    /// Replaces any earlier run. Each fragment gets a random direction inside the cone and a speed
    /// within 5 of _speed, so a _speed of 60 gives 55 to 65.
    /// </summary>
    public void SwitchOn(Vector3 dir, float force)
    {
        _objInfos = new ObjInfo[_fragmentTRs.Length];
        // Frame that points along dir. Each random pitch and yaw is applied inside it, so the cone
        // follows dir and not world axes.
        Quaternion lookRotation = Quaternion.LookRotation(dir);
        for (int i = 0; i < _objInfos.Length; ++i)
        {
            _objInfos[i] = new ObjInfo();
            _objInfos[i]._targetObjTR = _fragmentTRs[i];
            Quaternion orgDir = Quaternion.Euler(Random.Range(-_maxFlyAngle, -_minFlyAngle), Random.Range(-_horizontalAngle/2, _horizontalAngle/2), 0);
            // With dir (0,0,1), a pitch of -45 and a yaw of 0, this gives about (0, 0.707, 0.707).
            _objInfos[i]._dir =  (lookRotation * orgDir) * Vector3.forward;
            _objInfos[i]._speed = Random.Range(_speed - 5, _speed + 5);
            _objInfos[i]._enable = true;
        }
    }

    /// <summary>
    /// One step: move along the current direction, ease the rotation toward it, bend the direction
    /// down, apply friction, then handle ground contact.
    /// </summary>
    private void SimulateOne(ref ObjInfo objInfo)
    {
        
        // The step length is at least _intervalTime. A slow frame of 0.2 against an interval of
        // 0.1 advances by 0.2.
        float intervalTime = Mathf.Max(_intervalTime, Time.deltaTime);
        // Moves along the direction from the previous step, before this step's gravity bends it.
        objInfo._targetObjTR.position += objInfo._dir * objInfo._speed * intervalTime;
        
        // A 0.2 blend per step eases the piece toward its heading instead of snapping to it.
        objInfo._targetObjTR.localRotation = Quaternion.Slerp(objInfo._targetObjTR.localRotation, Quaternion.LookRotation(objInfo._dir), 0.2f);

        // Gravity bends the unit direction instead of slowing it. After Normalize the speed is
        // unchanged and only friction and bounces reduce it. For example, dir (0,0,1) with dt 0.1
        // becomes (0,-0.1,1), normalized.
        objInfo._dir.y -= _fallSpeed * intervalTime;
        objInfo._dir.Normalize();

        // Speed is clamped at zero and never turns negative.
        if (objInfo._speed > 0)
        {
            objInfo._speed -= _airFriction * intervalTime;
            if (objInfo._speed < 0)
            {
                objInfo._speed = 0;
            }
        }

        // Ground is world height 0.01.
        if (objInfo._targetObjTR.position.y < 0.01f)
        {
            // A piece slower than 1 stops on its next ground contact and is never moved again.
            if (objInfo._speed < 1)
            {
                objInfo._enable = false;
            }
            else
            {
                // Lifts the piece back to 0.01 and mirrors its vertical direction. For example, y
                // -0.3 is raised by 0.31, and a dir.y of -0.6 becomes 0.6.
                float dValue = objInfo._targetObjTR.position.y;
                objInfo._targetObjTR.position += new Vector3(0, 0.01f - dValue, 0);
                objInfo._dir.y = -objInfo._dir.y;
                // Repeated halving ends the bounces: 60, 30, 15, 7.5, 3.75, about 1.9, then under
                // 1 after friction, so it stops at the next contact.
                objInfo._speed *= _reboundReduction;
            }
        }
    }
}

/// <summary>
/// Plain data holder. The properties only wrap the fields, and two of those fields are public too,
/// so both paths read and write the same value.
/// </summary>
public class AttackInfo
{
    public bool _isLeft;
    public int _attackTimes;
    DragAttackInfoData _data;

    public int AttackTimes
    {
        set { _attackTimes = value;}
        get { return _attackTimes; }
    }
    public DragAttackInfoData Data
    {
        set { _data = value; }
        get { return _data; }
    }
    public bool IsLeft
    {
        set { _isLeft = value; }
        get { return _isLeft; }
    }
}
/// <summary>
/// Also feeds HPBarManager, which receives this object through Add and Remove. GetHP, GetHP01 and
/// GetHPBarPosition give it health and bar placement.
/// </summary>
public class HelicopterAI : MonoBehaviour, IHPBar
{
    /// <summary>
    /// Idle means inactive and parked. FixedUpdate runs an update only for the other states, and
    /// Idle leaves the object deactivated.
    /// </summary>
    public enum EState
    {
        Idle,
        Prepare,
        GotoTarget,
        PrepareAttack,
        Attack,
        Leave,
        Death,
        Consideration,  // 考慮。。。。
        Stay,
    }

    /// <summary>
    /// Sub-state of UpdateMovement: close in on the predicted point, or keep station there.
    /// </summary>
    public enum EMovementState
    {
        GotoPredictTarget,
        HoldPosition,
    }
    #region 外部可窥视量
    /// <summary>
    /// The setter needs _myTR from Awake. It finds the rotors by child name and makes sure the
    /// damage child has a SpawnObject, configuring it only when the setter added it itself; an
    /// existing one keeps its data.
    /// </summary>
    public HelicopterData Data
    {
        set
        {
            _data = value;

            rotor = _myTR.FindChild(_data._rotorName);
            tailRotor = _myTR.FindChild(_data._tailRotorName);

            _data._dieSignals.CheckReceiver(transform);

            GameObject damagePos = _myTR.FindChild(_data._damagePosObject._name).gameObject;
            SpawnObject spawnObject = damagePos.GetComponent<SpawnObject>();
            if (spawnObject == null)
            {
                spawnObject = damagePos.AddComponent<SpawnObject>();
                spawnObject.Data = _data._damagePosObject._spawnObjectData;
            }
        }

        get { return _data; }
    }

    /// <summary>
    /// Read-only. Every change goes through ChangeState, except Reset, which writes Idle directly.
    /// </summary>
    public EState State
    {
        get { return m_state; }
    }

    /// <summary>
    /// Sum of the base distance taken on entering Prepare and the current local z. It is refreshed
    /// after every FixedUpdate and on entering Prepare.
    /// </summary>
    public float Distance
    {
        get { return _distance; }
    }
    public AircraftTypes AircraftType
    {
        set { _aircraftType = value; }
        get { return _aircraftType; }
    }
    public float HP
    {
        get { return _healthPoint; }
    }
    public Transform TargetTransform
    {
        set { targetTransform = value; }
        get { return targetTransform; }
    }
    /// <summary>
    /// Stored relative to the helicopter's z at the moment it was chosen, and the getter adds the
    /// current z back. Target z 120 with the helicopter at 100 stores 20; with the helicopter now
    /// at 105 this returns 125.
    /// </summary>
    public Vector3 AttackTargetPos
    {
        get 
        {
            Vector3 vReturn = attackTargetPos;
            vReturn.z += _myTR.localPosition.z;
            return vReturn;
        }
    }
    #endregion

    #region 内部变量
    HelicopterData _data;
    Transform rotor;
    Transform tailRotor;
    /// <summary>
    /// Facing in the parent's space, matching the local positions used for steering.
    /// </summary>
    Vector3 Forward
    {
        get { return _myTR.localRotation * Vector3.forward; }
    }
    Transform _myTR;
    FirepowerSystem firepowerSystem;
    EState m_state;
    EState m_prvState;
    /// <summary>
    /// Snapshot from the previous UpdateBodyState, used for velocity. Entering Prepare also sets
    /// it, and Stay holds at prePosition.x.
    /// </summary>
    Vector3 prePosition;
    Vector3 preRotation;
    Transform targetTransform;

    float _healthPoint;

    /// <summary>
    /// Carried across states. Leave keeps accelerating from it, and Death passes twice this value
    /// to InertiaMove.
    /// </summary>
    float curSpeed;
    /// <summary>
    /// Turning limit in degrees per second for LookAtTarget.
    /// </summary>
    float angleSpeed = 50f;

    /// <summary>
    /// Last movement direction. It is reused by Leave and handed to InertiaMove on death.
    /// </summary>
    Vector3 curMoveDir = Vector3.forward;
    bool needLookAtTarget;
    /// <summary>
    /// Starts at Data._acceleration on entering GotoTarget. It drops to 10 near the target and
    /// climbs back in UpdateMovement.
    /// </summary>
    float curAcceleration;
    /// <summary>
    /// Distance on entering Prepare. PrepareAttack leaves once the helicopter has travelled more
    /// than _patrolRange past it.
    /// </summary>
    float startDistance;

    /// <summary>
    /// Time.time on entering a timed state. It starts at MaxValue, so any elapsed-time check is
    /// negative until a state sets it.
    /// </summary>
    float stateCheckTime = float.MaxValue;

    EMovementState movementState;

    /// <summary>
    /// Attack aim point, with z stored relative to the helicopter. SelectAttackTargetPos sets it.
    /// </summary>
    Vector3 attackTargetPos;

    /// <summary>
    /// Smoke object spawned once health falls below the broken rate. Reset returns it to Spawner.
    /// </summary>
    GameObject _brokenSmoke;
    /// <summary>
    /// Shake roll: _shakeAngle is the peak, _curShakeAngle the value applied now, and _shaking is
    /// true while rising toward the peak.
    /// </summary>
    float _shakeAngle;
    float _curShakeAngle;
    bool _shaking;

    private AircraftTypes _aircraftType;

    /// <summary>
    /// Copied from the player's car state on entering Prepare and zeroed by Reset.
    /// </summary>
    float _baseDistance;
    float _distance;

    void UpdateDistance() { _distance = _baseDistance + _myTR.localPosition.z; }

    #endregion

    #region 外部行为
    /// <summary>
    /// Caches the transform. Data's setter uses it, so Data can only be assigned after Awake.
    /// </summary>
    void Awake()
    {
        _myTR = transform;
    }
    /// <summary>
    /// Needs a FirepowerSystem component and Data already set. Reset must come after the fetch
    /// because it resets that system.
    /// </summary>
    public void Init()
    {
        firepowerSystem = gameObject.GetComponent<FirepowerSystem>();
        firepowerSystem.Init();
        Reset();
    }

    void FixedUpdate()
    {
        // While paused nothing moves, including body tilt and rotors.
        if (Game.Instance.IsPause()) return;
        switch (State)
        {
            case EState.Prepare:
                {
                    UpdatePrepare();
                    break;
                }
            case EState.GotoTarget:
                {
                    UpdateGotoTarget();
                    break;
                }

            case EState.PrepareAttack:
                {
                    UpdatePrepareAttack();
                    break;
                }
            case EState.Leave:
                {
                    UpdateLeave();
                    break;
                }
            case EState.Attack:
                {
                    UpdateAttack();
                    break;
                }
            case EState.Consideration:
                {
                    UpdateConsideration();
                    break;
                }
            case EState.Death:
                {
                    // The wreck returns to Idle once the target is more than 10 units ahead in z.
                    // Reset is not called here.
                    if (TargetTransform.localPosition.z  > _myTR.localPosition.z + 10)
                    {
                        ChangeState(EState.Idle);
                    }
                    break;
                }
            case EState.Stay:
                {
                    UpdateStay();
                    break;
                }
        }

        // Runs after the state update so tilt and rotor speed reflect this step's movement.
        UpdateBodyState();
        UpdateDistance();
    }

    /// <summary>
    /// Editor lines in world space. The magenta line goes to a point at hover height,
    /// _keepDistanceFromTarget behind the target in z; the red line goes to the target itself. It
    /// reads Data whenever a target is set.
    /// </summary>
    void OnDrawGizmos()
    {
        if (targetTransform)
        {
            Vector3 tarpos = targetTransform.position;
            Vector3 targetPos = tarpos;
            targetPos.y = Data._hoverHeight;
            targetPos.z -= Data._keepDistanceFromTarget;

            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(targetPos, _myTR.position);

            Gizmos.color = Color.red;
            Gizmos.DrawLine(tarpos, _myTR.position);
        }

    }



    #endregion

    #region 内部行为

    /// <summary>
    /// The object is activated first so its components and children can be reached, then cleared
    /// and deactivated again at the idle position. The state is written as Idle directly, so no
    /// enter or exit hooks run.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActiveRecursively(true);
        HPBarManager.Instance.Remove(this);
        if (_brokenSmoke)
        {
            Spawner.Destroy(_brokenSmoke);
            _brokenSmoke = null;
        }
        targetTransform = null;
        _healthPoint = Data._maxHP;
        gameObject.collider.isTrigger = false;
        ObstacleController controller = gameObject.GetComponent<ObstacleController>();
        if (controller)
        {
            controller.ResetState();
            // Mass is floored to an integer, so 12.7 becomes 12.
            controller.Mass = Mathf.FloorToInt(Data._mass);
            collider.enabled = true;
        }
        firepowerSystem.Reset();

        Utils.SetParent(_myTR, AircraftManager.Instance.transform);
        _myTR.position = Game.Instance.IDLE_POSITION;
        gameObject.SetActiveRecursively(false);
        m_state = EState.Idle;
        _distance = 0;
        _baseDistance = 0;
    }

    public void InitPosition(Vector3 pos)
    {
        _myTR.localPosition = pos;
    }

    /// <summary>
    /// Setting the current state again does nothing. During both hooks m_state already holds the
    /// new state, and the exit hook receives the old one.
    /// </summary>
    public void ChangeState(EState state)
    {
        if (m_state == state)
            return;

        m_prvState = m_state;
        m_state = state;
        OnExitState(m_prvState);
        OnEnterState(m_state);
    }

    /// <summary>
    /// Switches on State, which ChangeState has already set to the incoming state.
    /// </summary>
    void OnEnterState(EState state)
    {
        switch (State)
        {
            case EState.Idle:
                {
                    gameObject.SetActiveRecursively(false);
                    break;
                }
            case EState.Prepare:
                {
                    // The distance taken here is the baseline for startDistance and the patrol
                    // range check.
                    _baseDistance = Game.Instance.Player.SelfCarState.BaseDistance;
                    UpdateDistance();
                    startDistance = Distance;
                    gameObject.SetActiveRecursively(true);
                    m_state = EState.Prepare;
                    prePosition = _myTR.localPosition;
                    preRotation = _myTR.localRotation.eulerAngles;
                    // Indexed by the AircraftType cast to int, so AircraftType must be set before
                    // spawning.
                    StatisticsManager.Instance.AircraftBornCounters[(int)AircraftType]++;
                    break;
                }
            case EState.GotoTarget:
                {
                    // Always starts by approaching the predicted point. With no target assigned,
                    // it chases the player.
                    movementState = EMovementState.GotoPredictTarget;
                    needLookAtTarget = false;
                    if (targetTransform == null)
                    {
                        targetTransform = Game.Instance.Player.transform;
                    }
                    curAcceleration = Data._acceleration;
                    break;
                }
            case EState.Leave:
                {
                    // HP bar removal also repeats in OnExitState(Leave). Repeated Remove calls
                    // come from these paths.
                    Game.Instance.CurLevel.IsHelicopterActive = false;
                    HPBarManager.Instance.Remove(this);
                    break;
                }
            case EState.PrepareAttack:
                {
                    AddDrift();
                    // Starts the clock that UpdatePrepareAttack compares with the weapon's locking
                    // time.
                    stateCheckTime = Time.time;
                    firepowerSystem.LockingTarget();
                    break;
                }
            case EState.Attack:
                {
                    // Fixes the aim point before firing. UpdateAttack then holds at that point's
                    // x.
                    SelectAttackTargetPos();
                    firepowerSystem.Attack();
                    break;
                }
            case EState.Death:
                {
                    HPBarManager.Instance.Remove(this);
                    StatisticsManager.Instance.AircraftDeathCounters[(int)AircraftType]++;
                    LootManager.Instance.OnDeathMessage(_myTR.position, Distance);
                    Game.Instance.CurLevel.IsHelicopterActive = false;
                    stateCheckTime = Time.time;
                    // A helicopter killed before it chased has no target yet; the wreck is
                    // recycled against the player.
                    if (targetTransform == null)
                    {
                        targetTransform = Game.Instance.Player.transform;
                    }
                    // The collider becomes a trigger for the fall, and Reset turns that off again.
                    gameObject.collider.isTrigger = true;
                    Data._dieSignals.SendSignals(this);

                    // 加上自由落体
                    InertiaMove inertiaMove = gameObject.GetComponent<InertiaMove>();
                    if (inertiaMove == null)
                    {
                        inertiaMove = gameObject.AddComponent<InertiaMove>();
                    }
                    if (inertiaMove)
                    {
                        // Heavier craft get a larger rate: a mass of 200 gives 3.
                        inertiaMove.SlowDownRate = 1 + Data._mass / 100;
                        inertiaMove.UseGravity = true;
                        // The wreck keeps its last direction at double speed, with gravity on.
                        inertiaMove.Init(curMoveDir, curSpeed * 2);
                    }

                    break;
                }
            case EState.Consideration:
                {
                    stateCheckTime = Time.time;
                    break;
                }
            case EState.Stay:
                {
                    stateCheckTime = Time.time;
                    break;
                }

        }
    }

    void AddDrift()
    {
        if ((targetTransform.localPosition - _myTR.localPosition).x < 0)
        {

        }
    }

    /// <summary>
    /// Leaving Prepare snaps y exactly to hover height, because UpdatePrepare stops once within 0.9
    /// of it.
    /// </summary>
    void OnExitState(EState state)
    {
        switch (state)
        {
            case EState.Idle:
                break;
            case EState.Prepare:
                {
                    _myTR.localPosition = new Vector3(_myTR.localPosition.x, Data._hoverHeight, _myTR.localPosition.z);
                    break;
                }
            case EState.Leave:
                {
                    HPBarManager.Instance.Remove(this);
                    break;
                }
        }
    }

    /// <summary>
    /// Velocity and yaw rate come from the change since the previous call divided by deltaTime.
    /// Pitch follows forward speed and roll follows sideways speed, with extra yaw spin while
    /// dying, then the shake roll, then rotor spin.
    /// </summary>
    void UpdateBodyState()
    {
        float intervalTime = Time.deltaTime;
        Vector3 velocity = (_myTR.localPosition - prePosition) / intervalTime;
        Vector3 angularVelocity = (_myTR.localRotation.eulerAngles - preRotation) / intervalTime;

        bool needChanged = false;
        Vector3 curAngle = _myTR.localRotation.eulerAngles;

        // This uses speed along the facing, not the real direction of travel.
        Vector3 headingVelocity = Forward * velocity.magnitude;
        float dVerticalAngle = 0;
        float speedOfVertical = Mathf.Clamp(Mathf.Abs(headingVelocity.z), 0, 80);
        if (speedOfVertical > 0.1f)
        {
            // Scales linearly up to 80. A speed of 40 with a maximum of 20 gives 10 degrees,
            // negated when moving toward +z.
            dVerticalAngle = speedOfVertical * Data._bodyVertialAngleMax / 80;
            if (dVerticalAngle > 0.1f)
            {
                dVerticalAngle *= -Mathf.Sign(headingVelocity.z);
                needChanged = true;
            }
        }
        else
        {
            // Near hover, pitch levels out once the angle is nonzero.
            if (curAngle.x != 0)
            {
                dVerticalAngle = 0;
                needChanged = true;
            }
        }

        float dHorizontalAngle = 0;
        float speedOfHorizontal = Mathf.Clamp(Mathf.Abs(headingVelocity.x), 0, 60);
        if (speedOfHorizontal > 0.1f)
        {
            // Scales up to 60. A speed of 30 with a maximum of 30 gives 15 degrees of roll.
            dHorizontalAngle = speedOfHorizontal * Data._bodyHorizontalAngleMax / 60;
            if (dHorizontalAngle > 0.1f)
            {
                dHorizontalAngle *= -Mathf.Sign(headingVelocity.x);
                needChanged = true;
            }
        }
        else
        {
            if (curAngle.z != 0)
            {
                dHorizontalAngle = 0;
                needChanged = true;
            }
        }

        float factor = 0.5f;
        // Target yaw keeps the current heading unless the helicopter is dying.
        float dHorizontalRotateAngle = curAngle.y;
        if (State == EState.Death)
        {
            if (prePosition.y > 0)
            {
                // The integer Random.Range gives 10 to 14, so 100 to 140 degrees are added. The
                // blend factor of 2 makes the spin faster while prePosition.y is above 0.
                dHorizontalRotateAngle += Random.Range(10, 15) * 10;
                needChanged = true;
                factor = 2;
            }
            
        }

        bool needWaveChange = false;
        if (_shaking)
        {
            // Roll rises toward the peak at 5 per second, then decays to 0 at 1 per second and
            // snaps once within 0.1.
            _curShakeAngle = Mathf.LerpAngle(_curShakeAngle, _shakeAngle, 5 * intervalTime);
            if (Mathf.Abs(_shakeAngle - _curShakeAngle) < 0.1f)
            {
                _shaking = false;
            }
            needWaveChange = true;
        }
        else if(_curShakeAngle != 0)
        {
            _curShakeAngle = Mathf.LerpAngle(_curShakeAngle, 0, 1 * intervalTime);
            if (Mathf.Abs(0 - _curShakeAngle) < 0.1f)
            {
                _curShakeAngle = 0;
            }
            needWaveChange = true;
        }

        if (needWaveChange)
        {
            // Writes roll directly. The slerp below may then blend it further the same step.
            _myTR.localRotation = Quaternion.Euler(_myTR.localRotation.eulerAngles.x, _myTR.localRotation.eulerAngles.y, _curShakeAngle);
        }

        if (needChanged)
        {
            // The blend fraction is factor times deltaTime: 0.5 * 0.02 = 0.01 per step.
            _myTR.localRotation = Quaternion.Slerp(_myTR.localRotation, Quaternion.Euler(dVerticalAngle, dHorizontalRotateAngle, dHorizontalAngle), factor * intervalTime);
        }

        float rotorSpeed = 1;
        float tailRotorSpeed = 1;
        if (State != EState.Death)
        {

            // Climbing spins the main rotor at 1.5 and descending at 0.5.
            if (velocity.y > 0.1f)
            {
                rotorSpeed = 1.5f;
            }
            else if (velocity.y < -0.1f)
            {
                rotorSpeed = 0.5f;
            }

            float zSpeed = Mathf.Abs(velocity.z);
            // Fast forward motion overrides that: zSpeed 55 gives (55 - 10) / 90 + 1 = 1.5, with a
            // cap of 2 at 100.
            if (zSpeed > 10)
            {
                rotorSpeed = (Mathf.Clamp(zSpeed, 10, 100) - 10) / (100 - 10) + 1.0f;
            }

            // The tail rotor speeds up or slows with the sign of the yaw rate.
            if (angularVelocity.y > 0.1f)
            {
                tailRotorSpeed = 1.5f;
            }
            else if (angularVelocity.y < -0.1f)
            {
                tailRotorSpeed = 0.5f;
            }
        }
        else
        {
            // With the 677 cancelling in the rotation below, each step turns the rotor by 100 *
            // deltaTime / (t + 100 / 677) degrees, t being the time since death: the normal speed
            // at death, shrinking as t grows.
            rotorSpeed = (1 / (Time.time - stateCheckTime + 100f / 677)) * 100 / 677;
            tailRotorSpeed = rotorSpeed;
        }


        rotor.localRotation = rotor.localRotation * Quaternion.Euler(0, 0, rotorSpeed * 677 * intervalTime);
        tailRotor.localRotation = tailRotor.localRotation * Quaternion.Euler(tailRotorSpeed * 677 * intervalTime, 0, 0);
        // Saved for the next call's velocity.
        prePosition = _myTR.localPosition;
        preRotation = curAngle;
    }

    /// <summary>
    /// Slerps toward hover height at 2 * deltaTime per step until within 0.9, then GotoTarget takes
    /// over.
    /// </summary>
    void UpdatePrepare()
    {
        if (Mathf.Abs(_myTR.localPosition.y - Data._hoverHeight) > 0.9f)
        {
            _myTR.localPosition = Vector3.Slerp(_myTR.localPosition, new Vector3(_myTR.localPosition.x, Data._hoverHeight, _myTR.localPosition.z), 2 * Time.deltaTime);
        }
        else
        {
            ChangeState(EState.GotoTarget);
        }
    }

    public Vector3 GetTargetPos()
    {
        return targetTransform.localPosition;
    }

    /// <summary>
    /// Target local position at hover height, pushed +z by the keep distance. Target (3,0,100) with
    /// hover 15 and keep 25 gives (3,15,125).
    /// </summary>
    public Vector3 GetPredictTarget()
    {
        Vector3 predictTarget = targetTransform.localPosition;
        predictTarget.y = Data._hoverHeight;
        predictTarget.z += Data._keepDistanceFromTarget;
        return predictTarget;
    }

    /// <summary>
    /// The target must carry a CarController. This returns its local forward speed.
    /// </summary>
    public  float GetTargetVelocity()
    {
        return targetTransform.GetComponent<CarController>().LocalVelocity.z;
    }

    /// <summary>
    /// Flies toward the predicted point while facing it. Near it, the helicopter switches to facing
    /// the target and keeps moving, and Stay begins once it faces back along -z.
    /// </summary>
    void UpdateGotoTarget()
    {
        // 预计目标位置
        Vector3 predictTarget = GetPredictTarget();

        float dis = (predictTarget.z - _myTR.localPosition.z);
        // Within 8 units of the predicted point, switch to facing the target. Acceleration drops
        // to 10 and then climbs back at 3 per second in UpdateMovement.
        if (dis < 8f && needLookAtTarget == false)
        {
            needLookAtTarget = true;
            curAcceleration = 10;
        }

        // Hysteresis: facing reverts to the predicted point only once the gap is larger than the
        // keep distance, not at 8.
        if (needLookAtTarget && (dis > Data._keepDistanceFromTarget))
        {
            needLookAtTarget = false;
        }

        if (needLookAtTarget == false)
        {
            FollowPredictTarget();  // 对预计跟随的目标跟随
        }
        else
        {
            // 直接看向目标
            LookAtTarget(targetTransform.localPosition);

            // 脱离攻击区
            UpdateMovement();
            // 飞机方向与无人机方向的角度
            float dif = Vector3.Angle(Forward, Vector3.forward);
            // Within 1 degree of 180 it is facing back along -z. The HP bar appears from here on.
            if (Mathf.Abs(dif - 180.0f) < 1.0f)
            {
                ChangeState(EState.Stay);
                HPBarManager.Instance.Add(this, Data._HPBarType);
            }
        }
    }

    //保持位置，并且跟随屏幕移动
    void HoldPosition()
    {
        HoldPosition(GetPredictTarget().x);
    }

    /// <summary>
    /// Speed eases toward the car's speed at 10 per second, capped at max speed. The x offset is
    /// cut by 20 before normalizing, so (20,0,5) becomes (1,0,5) and the motion mostly tracks z.
    /// </summary>
    void HoldPosition(float positionX)
    {
        float carVel = GetTargetVelocity();
        curSpeed = Mathf.Lerp(curSpeed, carVel, 10 * Time.deltaTime);
        if (curSpeed > Data._maxSpeed)
        {
            curSpeed = Data._maxSpeed;
        }
        Vector3 predictTarget = GetPredictTarget();
        predictTarget.x = positionX;
        curMoveDir = predictTarget - _myTR.localPosition;
        // x轴上的移动过大
        curMoveDir.x /= 20.0f;
        curMoveDir.Normalize();
        _myTR.localPosition += curMoveDir * curSpeed * Time.deltaTime;
    }
    /// <summary>
    /// Both branches use this step's predicted point.
    /// </summary>
    void UpdateMovement()
    {
        Vector3 predictTarget = GetPredictTarget();
        Vector3 dif = predictTarget - _myTR.localPosition; // 移动的方向
        float distanceZ = (_myTR.localPosition.z - predictTarget.z); // 与目标预测点的距离

        switch (movementState)
        {
            case EMovementState.HoldPosition:
                {
                    if(State == EState.Stay)
                    {
                        HoldPosition(prePosition.x);
                    }
                    else
                    {
                        HoldPosition();
                    }
                    // Hysteresis: keeping station goes back to approaching only when the z gap
                    // exceeds 20, and approaching switches to holding under 2.
                    if (Mathf.Abs(distanceZ) > 20)
                    {
                        Debug.Log("goto predict target");
                        movementState = EMovementState.GotoPredictTarget;
                    }
                    break;
                }
            case EMovementState.GotoPredictTarget:
                {
                    // 使用 NLERP   要使用slerp的话是using Vector3.RotateTowards.
                    curMoveDir = dif.normalized;
                    // Speed grows by the current acceleration each step, and that acceleration
                    // recovers toward Data._acceleration at 3 per second.
                    curSpeed += curAcceleration * Time.deltaTime;
                    if (curAcceleration < Data._acceleration)
                    {
                        curAcceleration += 3 * Time.deltaTime;
                        if (curAcceleration > Data._acceleration)
                        {
                            curAcceleration = Data._acceleration;
                        }
                    }

                    if (curSpeed > Data._maxSpeed)
                    {
                        curSpeed = Data._maxSpeed;
                    }

                    // 到达预测位置则将速度设置为零，然后保持位置！
                    if (Mathf.Abs(distanceZ) < 2)
                    {
                        movementState = EMovementState.HoldPosition;
           
                        // The camera is told each time holding begins.
                        Game.Instance._mainCamera.GetComponent<CarCamera>().SetForHelicopter();
                    }

                    _myTR.localPosition += curMoveDir * curSpeed * Time.deltaTime;
                    break;
                }
        }
    }

    /// <summary>
    /// Turns first and moves only once the predicted point is within 90 degrees. A NaN angle means
    /// no direction could be found, and the helicopter waits.
    /// </summary>
    void FollowPredictTarget()
    {
        float angle = LookAtTarget(GetPredictTarget());
        if (!float.IsNaN(angle) && Mathf.Abs(angle) < 90)      // 说明开始看向预测目标
        {
            UpdateMovement();
        }
    }

    // 转身到目标方向
    float LookAtTarget(Vector3 pos)
    {
        Vector3 dif = pos - _myTR.localPosition;
        Vector3 localRotation = _myTR.localRotation.eulerAngles;

        // 采用Vector3.Cross 向量叉乘是用来求“垂直的”向量（垂直的向量是空间中分别垂直于两个向量的向量）
        // 采用Vector3.Dot 向量点乘是求两个向量夹角
        float cross = Vector3.Cross(Forward, dif).y;
        float dot = Vector3.Dot(dif.normalized, Forward);
        float angle = Mathf.Rad2Deg * Mathf.Acos(dot) * Mathf.Sign(cross);

        // A zero offset, or a dot product pushed past 1 by rounding, gives NaN, and the rotation
        // is then left alone.
        if (!float.IsNaN(angle))
        {
            float maxStepAngle = angleSpeed * Time.deltaTime;
            if (Mathf.Abs(angle) <= maxStepAngle)
            {
                if (Mathf.Abs(angle) > 0.9f)
                {
                    localRotation.y += angle;
                }
            }
            else
            {
                if (angle > 0)
                {
                    localRotation.y += maxStepAngle;
                }
                else if (angle < 0)
                {
                    localRotation.y -= maxStepAngle;
                }
            }
            _myTR.localRotation = Quaternion.Euler(localRotation);
        }

        return angle;
    }


    /// <summary>
    /// Tracks and aims at the target while keeping station, and fires once the current weapon's
    /// locking time has passed. Going past the patrol range leaves instead.
    /// </summary>
    void UpdatePrepareAttack()
    {
        if (Distance - startDistance > Data._patrolRange)
        {
            ChangeState(EState.Leave);
        }
        else 
        {
            LookAtTarget(targetTransform.localPosition);
            HoldPosition();
            // 随时瞄准！万一目标位置变化了呢
            SelectAttackTargetPos();
            if (Time.time - stateCheckTime > firepowerSystem.GetCurWeaponLockingTime())
                {
                    ChangeState(EState.Attack);
                }
        
        }
    }

    /// <summary>
    /// Moves Attack on to Stay, which restarts the Stay, Consideration and PrepareAttack cycle. In
    /// any other state it only logs.
    /// </summary>
    public void AttackFinished()
    {
        if (State == EState.Attack)
            ChangeState(EState.Stay);
        else
        {
            Debug.Log(name + "::AttackFinished() receive message but in other state" + State);
        }
    }

    /// <summary>
    /// Keeps accelerating from the current speed and bends the direction toward +x at 5 per second.
    /// Past 50 units sideways it resets the camera and goes Idle, which deactivates it.
    /// </summary>
    void UpdateLeave()
    {
        curSpeed += Data._acceleration * Time.deltaTime;
        if (curSpeed > Data._maxSpeed)
        {
            curSpeed = Data._maxSpeed;
        }

        curMoveDir.x += 5.0f * Time.deltaTime;
        curMoveDir.Normalize();

        _myTR.localPosition += curMoveDir * curSpeed * Time.deltaTime;

        if (Mathf.Abs(_myTR.localPosition.x) > 50)
        {
            Game.Instance._mainCamera.GetComponent<CarCamera>().Reset();
            ChangeState(EState.Idle);
        }
    }

    // 选择攻击位置
    void SelectAttackTargetPos()
    {
        attackTargetPos = GetTargetPos();
        // Made relative to the helicopter's z, which AttackTargetPos adds back.
        attackTargetPos.z -= _myTR.localPosition.z;
    }

    // 持续攻击
    void UpdateAttack()
    {
        // Holds station at the aim x, while z keeps following the predicted point.
        HoldPosition(attackTargetPos.x);
    }

    /// <summary>
    /// Restarts the shake from zero toward the given peak.
    /// </summary>
    void AddShakeForce(float force)
    {
        _shaking = true;
        _shakeAngle = force;
        _curShakeAngle = 0;
    }

    /// <summary>
    /// The y sign of Forward crossed with pos picks the roll: 0 or above rolls -40, otherwise +40.
    /// </summary>
    public void OnDamage(float damage, Vector3 pos)
    {
        OnDamage(damage);
        float cross = Vector3.Cross(Forward, pos).y;
        if(cross >= 0)
        {
            AddShakeForce(-40);
        }
        else
        {
            AddShakeForce(40);
        }
    }

    /// <summary>
    /// Health above the damage is reduced. Otherwise health drops to 0 and Death is entered once,
    /// since later hits fail the check above 0. With 100 health, 30 damage leaves 70, while exactly
    /// 100 damage kills.
    /// </summary>
    public void OnDamage(float damage)
    {
        if (_healthPoint > damage)
        {
            _healthPoint -= damage;
        }
        else if (_healthPoint > 0)
        {
            _healthPoint = 0;
            ChangeState(EState.Death);
            Game.Instance._mainCamera.GetComponent<CarCamera>().Reset();
        }

        // Smoke appears once, below the rate fraction of max health: max 200 at rate 0.3 means
        // under 60. It is parented under the child named DamagePos.
        if (_brokenSmoke == null && _healthPoint < Data._maxHP * Data._brokenEffectRate)
        {
            _brokenSmoke = Spawner.Spawn(Data.BrokenSmokePrefab, Vector3.zero, Quaternion.identity);
            if (_brokenSmoke)
            {
                Utils.SetParent(_brokenSmoke, _myTR.FindChild("DamagePos"));
            }
        }
    }

    /// <summary>
    /// Keeps station until _considerationTime has passed since entry, then starts locking on.
    /// </summary>
    public void UpdateConsideration()
    {
        UpdateMovement();

        if (Time.time - stateCheckTime > Data._considerationTime)
        {
            ChangeState(EState.PrepareAttack);
        }
    }

    /// <summary>
    /// Jumps straight to max speed, skipping acceleration.
    /// </summary>
    public void GoQuickly()
    {
        curSpeed = Data._maxSpeed;
    }

    /// <summary>
    /// Holds at the x recorded by the last body update until _stayTime passes, then moves to
    /// Consideration.
    /// </summary>
    public void UpdateStay()
    {
        UpdateMovement();
        if (Time.time - stateCheckTime > Data._stayTime)
        {
            ChangeState(EState.Consideration);
        }
    }

    /// <summary>
    /// Ground impact shakes the camera and sends the die signals again, after the ones sent on
    /// entering Death.
    /// </summary>
    public void OnGround()
    {
        Game.Instance._mainCamera.GetComponent<CarCamera>().Shake();
        Data._dieSignals.SendSignals(this);
    }
    #endregion

    public float GetHP()
    {
        return _healthPoint;
    }

    /// <summary>
    /// Health as a 0 to 1 fraction, or 0 when Data is unset.
    /// </summary>
    public float GetHP01()
    {
        return ((Data != null) ? _healthPoint / Data._maxHP : 0);
    }

    public Vector3 GetHPBarPosition()
    {
        // Bar sits 9 units above the helicopter in world space.
        return _myTR.position + Vector3.up * 9;
    }
}
