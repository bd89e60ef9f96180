// Stand-in for the wallet/subscription plug-in (not the real plug-in): nobody is a subscriber.
using UnityEngine;

public static class GWallet
{
    public static bool IsSubscriber()
    {
        return false;
    }

    public static void Subscribe(string productIdentifier, string userId)
    {
        Debug.Log("[GWallet] Subscribe " + productIdentifier + ": wallet unavailable, not subscribed");
    }
}
