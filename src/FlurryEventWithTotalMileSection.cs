// An event that carries the range of the player's total mileage.
public class FlurryEventWithTotalMileSection : FlurryEvent
{
    private const int MILE_SECTION_STEP = 10;

    public FlurryEventWithTotalMileSection(string name, float totalMileage) : base(name)
    {
        AddParameter("total_mile", GetSection(totalMileage, MILE_SECTION_STEP));
    }
}
