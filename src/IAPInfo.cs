// A product as the platform store reports it: id and local price.
public class IAPInfo
{
    public string _iapId;
    public float _cost;
    public string _currencySymbol;
}
