using System;

/// <summary>
/// Upgrade levels of the repair kit; unlocked by buying its store entry (star requirement).
/// </summary>
[Serializable]
public class ItemRepairKitUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.RepairKitUpdate;
    }
}
