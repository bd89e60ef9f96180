// The gold gained in total and the gold held, sent when a save of an older version is loaded.
public class FlurryEventGamePlayResultGold : FlurryEvent
{
    public FlurryEventGamePlayResultGold(TotalGoldType resultGold, TotalGoldType currency) : base("WH_gameplay_result_gold")
    {
        AddParameter("result_gold", resultGold.GetValueString());
        AddParameter("currency", currency.GetValueString());
    }
}
