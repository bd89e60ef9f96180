using System;

// One row of the price table: the values of a store entry (or upgrade level) by
// StorePriceManager.PriceIndexMapping, and an optional discount with its own values.
[Serializable]
public class StoreDataRemoter
{
    public string _itemId;
    public string _storeId;
    public int[] _data;
    // Values while the discount is on (null: no discount).
    public int[] _discountData;
    public string _discountStartTime;
    public string _discountEndTime;
    public bool _isShowDiscountTime;
    // Shown as a percentage on the card (0.25 → 25).
    public float _showDiscountRate;
}
