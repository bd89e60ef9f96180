/// <summary>
/// What a tutorial entry waits for.
/// </summary>
public enum TutorialConditionType
{
    ReachDistance,
    MeetMutant,
    StayMutant,
    MeetCorner
}
