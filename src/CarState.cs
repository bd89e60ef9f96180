using UnityEngine;

// The player car's run state: HP, god mode, nitro and how far it has come.
public class CarState : MonoBehaviour
{
    public enum EState
    {
        Idle = 0,
        Normal = 1,
        Death = 2
    }

    public float _maxHP = 100f;

    // The part the camera follows once the billboard is broken.
    public Transform _brokenTR;

    public float _godModeTime = 3f;

    public float _nitrogenTime = 4f;

    // HP fraction under which the driver calls the car critical.
    public float _criticalRate = 0.25f;

    private float _hp;

    private EState _state;

    private float _baseDistance;

    private float _godModeLeft;

    private float _nitrogenLeft;

    private bool _criticalCalled;

    private VehicleData _vehicleData;

    public VehicleData InUseVehicleData
    {
        get
        {
            return _vehicleData;
        }
        set
        {
            _vehicleData = value;
        }
    }

    public VehicleData Data => _vehicleData;

    public EState State => _state;

    public float HP => _hp;

    public float MaxHP => _maxHP;

    // Run distance at the level root's origin; the car's distance adds its local z.
    public float BaseDistance => _baseDistance;

    public float Distance => _baseDistance + transform.localPosition.z;

    // Distance in miles (units are metres).
    public float GetMiles => Distance / 1609.344f;

    public Transform BrokenTR => _brokenTR != null ? _brokenTR : transform;

    public bool IsGodMode => _godModeLeft > 0f;

    public bool IsUsingNitrogen => _nitrogenLeft > 0f;

    public void Init()
    {
        _hp = _maxHP;
        _state = EState.Idle;
    }

    // Back to the start of a run: full HP, no power-ups, distance 0.
    public void Reset()
    {
        _hp = _maxHP;
        _state = EState.Idle;
        _baseDistance = 0f;
        _criticalCalled = false;
        ResetState();
    }

    public void ResetState()
    {
        if (_state == EState.Death)
        {
            _state = EState.Normal;
        }
        _godModeLeft = 0f;
        _nitrogenLeft = 0f;
    }

    public void Revive()
    {
        _hp = _maxHP;
        _state = EState.Normal;
        _criticalCalled = false;
    }

    // The car starts driving (end of the launch).
    public void BeginRun()
    {
        _state = EState.Normal;
    }

    public void EnterGodMode()
    {
        _godModeLeft = _godModeTime;
    }

    public void UseNitrogen()
    {
        _nitrogenLeft = _nitrogenTime;
        VoiceDirector voice = Utils.Voice;
        if (voice != null)
        {
            voice.PlayWhenUseNitrogen();
        }
    }

    public void Repair(float hp)
    {
        _hp = Mathf.Min(_maxHP, _hp + hp);
        if (_hp >= _maxHP * _criticalRate)
        {
            _criticalCalled = false;
        }
        PlayerHPBarManager.Instance.SetHP(_hp);
    }

    // Takes damage unless dead or in god mode. At 0 HP the car dies and the game offers a revive.
    public void OnDamage(float damage, PlayerDeathType source)
    {
        if (_state == EState.Death || IsGodMode || damage <= 0f)
        {
            return;
        }
        _hp = Mathf.Max(0f, _hp - damage * Game.Instance.GetChestRewardBuffValue(ChestRewardTypes.ArmorPlatingBuff));
        PlayerHPBarManager.Instance.SetHP(_hp);
        if (_hp <= 0f)
        {
            _state = EState.Death;
            _nitrogenLeft = 0f;
            StatisticsManager.Instance.OnPlayerDeath(source, Distance);
            Game.Instance.SetGameState(Game.GameState.GS_Revive);
            return;
        }
        if (!_criticalCalled && _hp < _maxHP * _criticalRate)
        {
            _criticalCalled = true;
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenCarCritical();
            }
        }
    }

    void Update()
    {
        if (Game.Instance == null || Game.Instance.IsPause() || Game.Instance.gameState != Game.GameState.GS_Play)
        {
            return;
        }
        if (_godModeLeft > 0f)
        {
            _godModeLeft -= Time.deltaTime;
        }
        if (_nitrogenLeft > 0f)
        {
            _nitrogenLeft -= Time.deltaTime;
        }
    }
}
