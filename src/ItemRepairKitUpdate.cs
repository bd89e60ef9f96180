using System;

// Upgrade levels of the repair kit; unlocked by buying its store entry (star requirement).
[Serializable]
public class ItemRepairKitUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.RepairKitUpdate;
    }
}
