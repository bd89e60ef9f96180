// How many runs were played before the player left for the menu or the store.
public class FlurryEventGamePlayResultChoice : FlurryEvent
{
    public FlurryEventGamePlayResultChoice(RetryType retry) : base("WH_gameplay_result_choice")
    {
        AddParameter(retry.GetKeyString(), retry.GetValueString());
    }
}
