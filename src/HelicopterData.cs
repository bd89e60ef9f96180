using System;
using UnityEngine;

/// <summary>
/// A helicopter's tuning (Resources/HelicopterData.json). Distances are metres, speeds metres
/// per second, angles degrees, times seconds.
/// </summary>
[Serializable]
public class HelicopterData
{
    public float _maxHP;

    public float _mass;

    public float _hoverHeight;

    /// <summary>
    /// How far ahead of the car the helicopter holds.
    /// </summary>
    public float _keepDistanceFromTarget;

    public float _acceleration;

    public float _maxSpeed;

    /// <summary>
    /// Distance travelled after which the helicopter leaves.
    /// </summary>
    public float _patrolRange;

    public float _stayTime;

    public float _considerationTime;

    /// <summary>
    /// HP fraction under which the helicopter smokes.
    /// </summary>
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
