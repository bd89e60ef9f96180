using System;

/// <summary>
/// A consumable that gives a chest reward buff for one run (used up when the run starts).
/// </summary>
[Serializable]
public class ItemBufferData : ItemData
{
    public ChestRewardData _rewardData;

    public ChestRewardData RewardData
    {
        get { return _rewardData; }
    }

    public override ItemTypes GetItemType()
    {
        return ItemTypes.Consumption;
    }
}
