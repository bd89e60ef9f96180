// An amount of gold as an analytics parameter, given as its range of 1000.
public class TotalGoldType
{
    private const int GOLD_SECTION_STEP = 1000;

    private readonly int _gold;

    public TotalGoldType(int gold)
    {
        _gold = gold;
    }

    public string GetValueString()
    {
        return FlurryEvent.GetSection(_gold, GOLD_SECTION_STEP);
    }
}
