using System;

// One kind of mutant.
[Serializable]
public class MutantData
{
    public string _name;

    public MutantTypes Type;

    public float _hp;

    // Speed toward the car along -z while running.
    public float _speed;

    // Damage per second to the car while mounted on it.
    public float _damagePerSecond;

    // Damage to the car when it hits the car without mounting (no free slot, or an explosion).
    public float _hitDamage;
}
