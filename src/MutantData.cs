using System;

/// <summary>
/// One kind of mutant.
/// </summary>
[Serializable]
public class MutantData
{
    public string _name;

    public MutantTypes Type;

    public float _hp;

    /// <summary>
    /// Speed toward the car along -z while running.
    /// </summary>
    public float _speed;

    /// <summary>
    /// Damage per second to the car while mounted on it.
    /// </summary>
    public float _damagePerSecond;

    /// <summary>
    /// Damage to the car when it hits the car without mounting (no free slot, or an explosion).
    /// </summary>
    public float _hitDamage;
}
