using System;

/// <summary>
/// Upgrade levels of the nitro.
/// </summary>
[Serializable]
public class ItemNitrogenUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.NitrogenUpdate;
    }
}
