/// <summary>
/// Consumable purchase event carrying the total-mileage range, the item id and its store entry id.
/// </summary>
public class FlurryEventConsumables : FlurryEventWithTotalMileSection
{
    public FlurryEventConsumables(string itemId, string storeId, float totalMileage) : base("WH_buy_consumables", totalMileage)
    {
        AddParameter("item", itemId);
        AddParameter("store_item", storeId);
    }
}
