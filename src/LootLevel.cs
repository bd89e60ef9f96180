using System;

// What killed enemies drop. A kill drops one loot with probability _dropChance, picked by weight.
[Serializable]
public class LootLevel
{
    public float _dropChance;

    public LootData[] Loots;
}
