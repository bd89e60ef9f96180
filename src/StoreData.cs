using System;

// One store entry: how an item is sold (price, amount, requirements, position on the store).
[Serializable]
public class StoreData
{
    public enum StoreDataType
    {
        InGame = 0,
        Iap = 1,
    }

    public string _id;
    public StoreDataType _type;
    public int _order;
    public bool _visibleOnStore = true;
    // How many of the item one purchase gives (consumables).
    public int _giveNumber = 1;
    public Cost _buyCost = new Cost();
    // Currency a pack gives (price table GCValue/GPValue).
    public Cost _giveValue = new Cost();
    public Requirements _requirements = new Requirements();
    public IapCost _iapCost = new IapCost();

    public string Id
    {
        get { return _id; }
    }

    public int Order
    {
        get { return _order; }
    }

    public bool VisibleOnStore
    {
        get { return _visibleOnStore; }
    }

    public int GiveNumber
    {
        get { return _giveNumber; }
    }

    public Cost BuyCost
    {
        get { return _buyCost; }
    }

    public Requirements Requirements
    {
        get { return _requirements; }
    }

    public IapCost IapCost
    {
        get { return _iapCost; }
    }

    // The item that owns this entry (set by ItemData.Link).
    public ItemData ItemData { get; set; }
}
