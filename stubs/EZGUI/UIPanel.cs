// Stand-in for the EZ GUI UI kit's UIPanel (not the real kit).
public class UIPanel : UIPanelBase
{
    // Bring in forward, bring in back, dismiss forward, dismiss back.
    public EZTransitionList transitions = new EZTransitionList(new EZTransition[]
    {
        new EZTransition(),
        new EZTransition(),
        new EZTransition(),
        new EZTransition()
    });

    public override EZTransitionList Transitions
    {
        get { return transitions; }
    }
}
