using System;

// Base of the upgrade items: UpdateData[level] is the step from level to level + 1.
[Serializable]
public abstract class ItemUpdate : ItemData
{
    public UpdateData[] _updateData = new UpdateData[0];

    public UpdateData[] UpdateData
    {
        get { return _updateData; }
    }

    public override void Link(ItemDatabase database)
    {
        base.Link(database);
        foreach (UpdateData entry in _updateData)
        {
            entry.ItemData = database[entry._itemId];
        }
    }
}
