using System;

// A currency pack; the amounts it gives are its store entry's values (StorePriceManager GCValue/GPValue).
[Serializable]
public class ItemCurrency : ItemData
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.Currency;
    }
}
