using System;

// Upgrade levels of the in-car weapon; each level equips its entry's weapon.
[Serializable]
public class ItemInCarWeaponUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.InCarUpdata;
    }
}
