using System;

// Bonus stretches of road: loot picked up inside one is worth _coinMultiplier times as much.
[Serializable]
public class SpecialLevel
{
    public float[] _bonusZoneStarts;

    public float _bonusZoneLength;

    public int _coinMultiplier;
}
