using System.Collections.Generic;

// In-app purchase facade over the billing plug-in. ValidIAPIDs would hold the platform store's
// product prices; the billing stand-in reports none, so the cards keep the store data's prices.
public class RemotePurchase
{
    private static RemotePurchase _instance;

    private List<IAPInfo> _validIAPIDs = new List<IAPInfo>();

    public static RemotePurchase Instance => _instance ?? (_instance = new RemotePurchase());

    public List<IAPInfo> ValidIAPIDs
    {
        get { return _validIAPIDs; }
    }

    public bool IsAvailable()
    {
        return AInAppPurchase.BillingSupported;
    }

    // Forgets the product prices known so far; the billing plug-in has no product query, so none come back.
    public void CheckProductsInIAP()
    {
        _validIAPIDs.Clear();
    }

    public void InitIAP()
    {
        CheckProductsInIAP();
    }

    // Asks the billing plug-in for the product; its answer arrives at Game.onPurchaseStateChange /
    // onRequestPurchaseResponse.
    public void BuyProduct(string iapId)
    {
        AInAppPurchase.RequestPurchase(iapId.ToLower(), string.Empty);
    }
}
