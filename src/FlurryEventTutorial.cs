/// <summary>
/// Tutorial event that carries only the given name, with no parameters.
/// </summary>
public class FlurryEventTutorial : FlurryEvent
{
    public FlurryEventTutorial(string name) : base(name)
    {
    }
}
