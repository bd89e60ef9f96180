// Stand-in for the EZ GUI UI kit's EZTransitionList (not the real kit).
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
