/// <summary>
/// The first run was played.
/// </summary>
public class FlurryEvent1stLevel : FlurryEvent
{
    public FlurryEvent1stLevel() : base("WH_1st_level")
    {
    }

    public override bool OnlyOnce => true;
}
