/// <summary>
/// A product as the platform store reports it: id and local price.
/// </summary>
public class IAPInfo
{
    public string _iapId;
    public float _cost;
    public string _currencySymbol;
}
