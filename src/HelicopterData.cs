using System;
using UnityEngine;

// A helicopter's tuning (Resources/HelicopterData.json).
[Serializable]
public class HelicopterData
{
    public float _maxHP;

    public float _mass;

    public float _hoverHeight;

    // How far ahead of the car the helicopter holds.
    public float _keepDistanceFromTarget;

    public float _acceleration;

    public float _maxSpeed;

    // Distance travelled after which the helicopter leaves.
    public float _patrolRange;

    public float _stayTime;

    public float _considerationTime;

    // HP fraction under which the helicopter smokes.
    public float _brokenEffectRate;

    public float _bodyVertialAngleMax;

    public float _bodyHorizontalAngleMax;

    public string _rotorName;

    public string _tailRotorName;

    public DamagePosObject _damagePosObject;

    public DieSignals _dieSignals;

    public HPBarType _HPBarType;

    public GameObject BrokenSmokePrefab => AircraftManager.Instance._brokenSmokePrefab;
}
