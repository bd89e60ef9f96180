// Stand-in for the Android ads/offers plug-in (not the real plug-in). Nothing is shown; calls are logged.
using System.Collections.Generic;
using UnityEngine;

public static class AAds
{
    public static void SetDebug(bool debug)
    {
        Debug.Log("[AAds] SetDebug " + debug);
    }

    public static class Tapjoy
    {
        public static void Init(string receiver, string appId, string secretKey, string bannerSize)
        {
            Debug.Log("[AAds.Tapjoy] Init for " + receiver);
        }

        // No points are ever earned here.
        public static void GetPoints()
        {
        }

        public static void ClearPoints()
        {
        }

        public static void ActionComplete(string actionId)
        {
            Debug.Log("[AAds.Tapjoy] ActionComplete " + actionId);
        }

        public static void ShowFeaturedApp()
        {
            Debug.Log("[AAds.Tapjoy] ShowFeaturedApp");
        }

        public static void Launch()
        {
            Debug.Log("[AAds.Tapjoy] Launch offer wall");
        }
    }

    public static class PlayHaven
    {
        public static void Init(string token, string secret)
        {
            Debug.Log("[AAds.PlayHaven] Init");
        }

        public static void Show(string placement)
        {
            Debug.Log("[AAds.PlayHaven] Show " + placement);
        }
    }

    public static class Custom
    {
        static readonly HashSet<string> _shown = new HashSet<string>();

        // Host-facing: puts the custom banner with this id on screen.
        public static void Show(string id)
        {
            _shown.Add(id);
        }

        public static bool IsActive(string id)
        {
            return _shown.Contains(id);
        }

        public static void Hide(string id)
        {
            _shown.Remove(id);
        }
    }
}
