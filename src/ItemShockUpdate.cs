using System;

/// <summary>
/// Upgrade levels of the shock.
/// </summary>
[Serializable]
public class ItemShockUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.ShockUpdate;
    }
}
