using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

// The price table: rows from the store data, then discounts and extra rows from StorePrices.json.
public class StorePriceManager
{
    public enum PriceIndexMapping
    {
        GCPrice = 0,
        IAPPrice = 1,
        GCValue = 2,
        GPValue = 3,
    }

    // Card names of the value slots: soft currency given, hard currency given.
    public const int INDEX_SC = (int)PriceIndexMapping.GCValue;
    public const int INDEX_HC = (int)PriceIndexMapping.GPValue;

    private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

    private static StorePriceManager _instance;

    private Dictionary<string, StoreDataRemoter> _rows = new Dictionary<string, StoreDataRemoter>();

    public static StorePriceManager Instance => _instance ?? (_instance = new StorePriceManager());

    // Rebuilds the table from the items' store entries and upgrade levels, then applies StorePrices.json.
    // A file row without _data keeps the values of the row it amends.
    public void Load(IEnumerable<ItemData> items)
    {
        _rows.Clear();
        foreach (ItemData item in items)
        {
            foreach (StoreData storeData in item._storeData)
            {
                AddRow(item.Id, storeData.Id, storeData.BuyCost, storeData._giveValue);
            }
            ItemUpdate update = item as ItemUpdate;
            if (update != null)
            {
                foreach (UpdateData entry in update.UpdateData)
                {
                    AddRow(item.Id, entry._id, entry.UpdateCostData.BuyCost, new Cost());
                }
            }
        }

        TextAsset prices = (TextAsset)Resources.Load("StorePrices");
        foreach (StoreDataRemoter row in JsonMapper.ToObject<StoreDataRemoter[]>(prices.text))
        {
            StoreDataRemoter old = GetDataById(row._itemId, row._storeId);
            if (row._data == null)
            {
                row._data = old != null ? old._data : new int[4];
            }
            _rows[Key(row._itemId, row._storeId)] = row;
        }
    }

    private void AddRow(string itemId, string storeId, Cost price, Cost value)
    {
        StoreDataRemoter row = new StoreDataRemoter();
        row._itemId = itemId;
        row._storeId = storeId;
        row._data = new int[] { price.Currency, price.HardCurrency, value.Currency, value.HardCurrency };
        _rows[Key(itemId, storeId)] = row;
    }

    private static string Key(string itemId, string storeId)
    {
        return itemId + "/" + storeId;
    }

    // The row of a store entry, or null.
    public StoreDataRemoter GetDataById(string itemId, string storeId)
    {
        StoreDataRemoter row;
        _rows.TryGetValue(Key(itemId, storeId), out row);
        return row;
    }

    // The value at index (a PriceIndexMapping slot), the discount value while a discount is on;
    // 0 for a missing row.
    public static int GetFinalDataById(StoreDataRemoter sdr, int index)
    {
        if (sdr == null)
        {
            return 0;
        }
        return IsDiscountInEffect(sdr) ? sdr._discountData[index] : sdr._data[index];
    }

    public static int GetFinalDataById(string itemId, string storeId, int index)
    {
        return GetFinalDataById(Instance.GetDataById(itemId, storeId), index);
    }

    public static bool IsDiscountInEffect(StoreDataRemoter sdr)
    {
        if (sdr == null || sdr._discountData == null)
        {
            return false;
        }
        DateTime now = DateTime.Now;
        return now >= StringToDateTime(sdr._discountStartTime) && now < StringToDateTime(sdr._discountEndTime);
    }

    // Parses a local time written "yyyy-MM-dd HH:mm:ss".
    public static DateTime StringToDateTime(string time)
    {
        return DateTime.ParseExact(time, DateFormat, CultureInfo.InvariantCulture);
    }
}
