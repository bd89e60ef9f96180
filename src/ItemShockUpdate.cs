using System;

// Upgrade levels of the shock.
[Serializable]
public class ItemShockUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.ShockUpdate;
    }
}
