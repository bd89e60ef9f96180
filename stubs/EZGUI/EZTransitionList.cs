// Stand-in for the EZ GUI UI kit's EZTransitionList (not the real kit).
/// <summary>A control's transitions, indexed by mode (for panels: UIPanelManager.SHOW_MODE).</summary>
[System.Serializable]
public class EZTransitionList
{
    public EZTransition[] list = new EZTransition[0];

    public EZTransitionList()
    {
    }

    public EZTransitionList(EZTransition[] transitions)
    {
        list = transitions;
    }
}
