using System;

// A consumable that gives a chest reward buff for one run (used up when the run starts).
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
