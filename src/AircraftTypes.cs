// Kinds of aircraft; (int) value indexes StatisticsManager's aircraft counters.
public enum AircraftTypes
{
    Helicopter
}
