using System;
using UnityEngine;

// Root of the item hierarchy. Items are data read from src/Resources (see ItemDataList); each item
// carries the store entries that sell it.
[Serializable]
public class ItemData
{
    // Vehicle and Car name the same type: the garage lists Vehicle, the purchase paths test Car.
    public enum ItemTypes
    {
        None = 0,
        Vehicle = 1,
        Car = Vehicle,
        Weapon = 2,
        Nitrogen = 3,
        Shock = 4,
        Consumption = 5,
        Currency = 6,
        IapBundle = 7,
        OnCarUpdate = 8,
        InCarUpdata = 9,
        NitrogenUpdate = 10,
        ShockUpdate = 11,
        SCBagUpdate = 12,
        RepairKitUpdate = 13,
    }

    public string _id;
    public string _name;
    // Type of a plain ItemData (the subclasses answer their own type).
    public ItemTypes _itemType;
    public StoreData[] _storeData = new StoreData[0];
    // Set by the scene (not part of the JSON data).
    public GameObject _thumbImagePrefab;

    public string Id
    {
        get { return _id; }
    }

    public string Name
    {
        get { return _name; }
    }

    public GameObject ThumbImagePrefab
    {
        get { return _thumbImagePrefab; }
    }

    public static ItemTypes GetItemType(ItemData item)
    {
        return item == null ? ItemTypes.None : item.GetItemType();
    }

    public virtual ItemTypes GetItemType()
    {
        return _itemType;
    }

    public StoreData GetStoreDataById(string id)
    {
        foreach (StoreData storeData in _storeData)
        {
            if (storeData.Id == id)
            {
                return storeData;
            }
        }
        return null;
    }

    // Called by ItemDatabase once every item is known: ties the store entries to this item and
    // resolves the ids this item refers to.
    public virtual void Link(ItemDatabase database)
    {
        foreach (StoreData storeData in _storeData)
        {
            storeData.ItemData = this;
        }
    }
}
