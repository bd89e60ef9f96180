// Stand-in for the Android ads/offers plug-in (Tapjoy offer wall, PlayHaven placements, custom
// banners); not the real plug-in. Nothing is shown; calls are logged.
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
        static string _receiver;

        /// <summary>Host-facing: offer-wall points earned and not yet credited (0 by default).</summary>
        public static int Points;

        /// <summary>receiver: name of the GameObject that gets onTapjoyPointsReceived.</summary>
        public static void Init(string receiver, string appId, string secretKey, string bannerSize)
        {
            _receiver = receiver;
            Debug.Log("[AAds.Tapjoy] Init for " + receiver);
        }

        /// <summary>Reports the earned points with onTapjoyPointsReceived on the next frame, when there are any.</summary>
        public static void GetPoints()
        {
            if (Points > 0)
            {
                NativeMessages.Send(_receiver, "onTapjoyPointsReceived", Points.ToString());
            }
        }

        public static void ClearPoints()
        {
            Points = 0;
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

        /// <summary>Host-facing: puts the custom banner with this id on screen.</summary>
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
