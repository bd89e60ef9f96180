using System;

// One kind of loot: soft currency credited when the car picks it up.
[Serializable]
public class LootData
{
    public string _name;

    public int _softCurrency;

    public int _weight;
}
