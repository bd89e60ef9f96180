// Stand-in for the Android in-app billing plug-in (not the real plug-in). Nothing is ever paid:
// a purchase request is answered "cancelled by the user"; only a test's SimulatePurchase reports a
// purchase. Answers reach the game by SendMessage to the GameObject named in Init.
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

    /// <summary>True once the game has asked for a purchase.</summary>
    public static bool RequestedIAP { get; private set; }

    /// <summary>Host-facing: the purchase ids the game has confirmed, oldest first.</summary>
    public static readonly List<string> ConfirmedPurchases = new List<string>();

    public static void Init(string receiver, string store, bool debug)
    {
        _receiver = receiver;
        Debug.Log("[AInAppPurchase] Init " + store + " for " + receiver);
    }

    /// <summary>Answers on the next frame with onRequestPurchaseResponse("RESULT_USER_CANCELED").</summary>
    public static void RequestPurchase(string productId, string itemType)
    {
        RequestedIAP = true;
        Debug.Log("[AInAppPurchase] RequestPurchase " + productId + " " + itemType + ": cancelled");
        NativeMessages.Send(_receiver, "onRequestPurchaseResponse", "RESULT_USER_CANCELED");
    }

    /// <summary>Reports again, on the next frame, every purchase the game has not confirmed.</summary>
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
        ConfirmedPurchases.Add(purchaseId);
    }

    public static void Destroy()
    {
        Debug.Log("[AInAppPurchase] Destroy");
        _receiver = null;
    }

    /// <summary>
    /// Host-facing: the store reports a purchase now with onPurchaseStateChange. payload is
    /// "purchaseId|state|productId|itemType|productIdentifier", state e.g. PURCHASED, CANCELED,
    /// REFUNDED; itemType "subscription" or anything else. Until the game confirms it, it is
    /// reported again by RequestPendingPurchases.
    /// </summary>
    public static void SimulatePurchase(string payload)
    {
        _unconfirmed[payload.Split('|')[0]] = payload;
        NativeMessages.SendNow(_receiver, "onPurchaseStateChange", payload);
    }
}
