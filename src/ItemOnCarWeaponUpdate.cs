using System;

// Upgrade levels of the on-car weapon; each level equips its entry's weapon.
[Serializable]
public class ItemOnCarWeaponUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.OnCarUpdate;
    }
}
