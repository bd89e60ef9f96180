// Stand-in for the EZ GUI UI kit's UIPanel (not the real kit).
/// <summary>A panel whose four transitions are set on the component (by the scene builder).</summary>
public class UIPanel : UIPanelBase
{
    public EZTransitionList transitions = new EZTransitionList(new EZTransition[]
    {
        new EZTransition("Bring In Forward"),
        new EZTransition("Bring In Back"),
        new EZTransition("Dismiss Forward"),
        new EZTransition("Dismiss Back")
    });

    public override EZTransitionList Transitions
    {
        get { return transitions; }
    }
}
