/*
 * Holds one data file's items in one serialized array per item class, so each entry is read as its
 * own subclass and keeps its overrides. Items joins all the arrays into one sequence, plain items
 * first, which ItemDatabase walks to index every item by id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// One item data file (src/Resources/*.json), one array per item class.
public class ItemDataList : ScriptableObject
{
    public ItemData[] _items = new ItemData[0];
    public VehicleData[] _vehicles = new VehicleData[0];
    public WeaponData[] _weapons = new WeaponData[0];
    public ItemBufferData[] _buffers = new ItemBufferData[0];
    public ItemCurrency[] _currencies = new ItemCurrency[0];
    public ItemIapBundle[] _iapBundles = new ItemIapBundle[0];
    public ItemOnCarWeaponUpdate[] _onCarWeaponUpdates = new ItemOnCarWeaponUpdate[0];
    public ItemInCarWeaponUpdate[] _inCarWeaponUpdates = new ItemInCarWeaponUpdate[0];
    public ItemNitrogenUpdate[] _nitrogenUpdates = new ItemNitrogenUpdate[0];
    public ItemShockUpdate[] _shockUpdates = new ItemShockUpdate[0];
    public ItemSCBagUpdate[] _scBagUpdates = new ItemSCBagUpdate[0];
    public ItemRepairKitUpdate[] _repairKitUpdates = new ItemRepairKitUpdate[0];

    public IEnumerable<ItemData> Items
    {
        get
        {
            // Concat defers its work: the arrays are read when the sequence is enumerated, not
            // when Items is read, so an array replaced before then changes the result.
            return _items
                .Concat(_vehicles)
                .Concat(_weapons)
                .Concat(_buffers)
                .Concat(_currencies)
                .Concat(_iapBundles)
                .Concat(_onCarWeaponUpdates)
                .Concat(_inCarWeaponUpdates)
                .Concat(_nitrogenUpdates)
                .Concat(_shockUpdates)
                .Concat(_scBagUpdates)
                .Concat(_repairKitUpdates);
        }
    }
}
