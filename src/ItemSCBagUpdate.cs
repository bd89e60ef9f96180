using System;

// Upgrade levels of the soft currency bag; unlocked by buying its store entry (star requirement).
[Serializable]
public class ItemSCBagUpdate : ItemUpdate
{
    public override ItemTypes GetItemType()
    {
        return ItemTypes.SCBagUpdate;
    }
}
