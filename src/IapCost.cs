using System;
using System.Globalization;

// The real-money price of a store entry. An entry with an IAP id is bought through in-app purchase.
[Serializable]
public class IapCost
{
    public string _iapId;
    public float _cost;
    public string _symbol;

    public string IapId
    {
        get { return _iapId; }
    }

    public float Cost
    {
        get { return _cost; }
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(_iapId);
    }

    public string PriceString()
    {
        return _symbol + _cost.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
