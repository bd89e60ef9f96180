using System;

[Serializable]
public class VehicleData : ItemData
{
    // Chest reward buffs the car brings into every run.
    public ChestRewardData[] _rewardData = new ChestRewardData[0];

    public ChestRewardData[] RewardData
    {
        get { return _rewardData; }
    }

    public override ItemTypes GetItemType()
    {
        return ItemTypes.Vehicle;
    }
}
