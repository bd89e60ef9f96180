// Stand-in for the Android in-app billing plug-in (not the real plug-in): requests are answered "cancelled".
using System.Collections.Generic;
using UnityEngine;

public static class AInAppPurchase
{
    static string _receiver;
    // Purchases reported to the game and not yet confirmed: purchase id -> payload.
    static readonly Dictionary<string, string> _unconfirmed = new Dictionary<string, string>();

    public static bool BillingSupported = true;
    public static bool SubscriptionSupported;
    public static string UserID;

    public static bool RequestedIAP { get; private set; }

    public static void Init(string receiver, string store, bool debug)
    {
        _receiver = receiver;
        Debug.Log("[AInAppPurchase] Init " + store + " for " + receiver);
    }

    public static void RequestPurchase(string productId, string itemType)
    {
        RequestedIAP = true;
        Debug.Log("[AInAppPurchase] RequestPurchase " + productId + " " + itemType + ": cancelled");
        NativeMessages.Send(_receiver, "onRequestPurchaseResponse", "RESULT_USER_CANCELED");
    }

    public static void RequestPendingPurchases()
    {
        foreach (string purchaseId in new List<string>(_unconfirmed.Keys))
        {
            NativeMessages.Post(delegate
            {
                string payload;
                if (_unconfirmed.TryGetValue(purchaseId, out payload))
                {
                    NativeMessages.SendNow(_receiver, "onPurchaseStateChange", payload);
                }
            });
        }
    }

    public static void ConfirmPurchase(string purchaseId)
    {
        _unconfirmed.Remove(purchaseId);
    }

    public static void Destroy()
    {
        Debug.Log("[AInAppPurchase] Destroy");
        _receiver = null;
    }

    // Host-facing: payload "purchaseId|state|productId|itemType|productIdentifier"; reported again until confirmed.
    public static void SimulatePurchase(string payload)
    {
        _unconfirmed[payload.Split('|')[0]] = payload;
        NativeMessages.SendNow(_receiver, "onPurchaseStateChange", payload);
    }
}
