// Stand-in for the EZ GUI UI kit's EZTransition (not the real kit).
/// <summary>A named set of animations a panel runs together; it ends when the last one ends.</summary>
[System.Serializable]
public class EZTransition
{
    public string name;
    public AnimParams[] animParams = new AnimParams[0];

    public EZTransition()
    {
    }

    public EZTransition(string name)
    {
        this.name = name;
    }
}
