// The car launched into a run. FlurryManager counts these as the session's retries.
public class FlurryEventGamePlayStart : FlurryEvent
{
    public FlurryEventGamePlayStart(CarType car) : base("WH_gameplay_start")
    {
        AddParameter(car.GetKeyString(), car.GetValueString());
    }
}
