// Stand-in for the EZ GUI UI kit's EZTransition (not the real kit).
[System.Serializable]
public class EZTransition
{
    public AnimParams[] animParams = new AnimParams[0];
}
