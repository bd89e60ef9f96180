using System;

// One upgrade level of an ItemUpdate: its id (the price row id) and cost, and for weapon
// upgrades the weapon it equips.
[Serializable]
public class UpdateData
{
    public string _id;
    public string _itemId;
    public UpdateCostData _updateCostData = new UpdateCostData();

    // Resolved from _itemId (null when the level gives no item).
    public ItemData ItemData { get; set; }

    public UpdateCostData UpdateCostData
    {
        get { return _updateCostData; }
    }
}
