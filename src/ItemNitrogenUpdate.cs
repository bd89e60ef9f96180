using System;

// Upgrade levels of the nitro.
[Serializable]
public class ItemNitrogenUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.NitrogenUpdate;
    }
}
