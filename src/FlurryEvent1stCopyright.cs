// The legal info was shown for the first time.
public class FlurryEvent1stCopyright : FlurryEvent
{
    public FlurryEvent1stCopyright() : base("WH_1st_copyright")
    {
    }

    public override bool OnlyOnce => true;
}
