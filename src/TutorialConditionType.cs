// What a tutorial entry waits for.
public enum TutorialConditionType
{
    ReachDistance,
    MeetMutant,
    StayMutant,
    MeetCorner
}
