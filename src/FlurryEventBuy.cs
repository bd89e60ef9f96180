/// <summary>
/// Purchase event with the given name, carrying the item as one key/value parameter.
/// </summary>
public class FlurryEventBuy : FlurryEvent
{
    public FlurryEventBuy(string name, ItemType item) : base(name)
    {
        AddParameter(item.GetKeyString(), item.GetValueString());
    }
}
