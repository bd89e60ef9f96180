/// <summary>
/// Kinds of aircraft; (int) value indexes StatisticsManager's aircraft counters.
/// </summary>
public enum AircraftTypes
{
    Helicopter
}
