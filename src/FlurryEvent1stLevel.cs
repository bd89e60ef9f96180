// The first run was played.
public class FlurryEvent1stLevel : FlurryEvent
{
    public FlurryEvent1stLevel() : base("WH_1st_level")
    {
    }

    public override bool OnlyOnce => true;
}
