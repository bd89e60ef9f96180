/// <summary>
/// Upgrade event carrying the total-mileage range, plus the level reached when the three-argument
/// constructor is used.
/// </summary>
public class FlurryEventUpgradeItem : FlurryEventWithTotalMileSection
{
    public FlurryEventUpgradeItem(string name, float totalMileage) : base(name, totalMileage)
    {
    }

    public FlurryEventUpgradeItem(string name, float totalMileage, int level) : base(name, totalMileage)
    {
        AddParameter("level", level.ToString());
    }
}
