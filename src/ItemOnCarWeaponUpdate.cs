using System;

/// <summary>
/// Upgrade levels of the on-car weapon; each level equips its entry's weapon.
/// </summary>
[Serializable]
public class ItemOnCarWeaponUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.OnCarUpdate;
    }
}
