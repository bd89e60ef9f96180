using System.Collections.Generic;
using UnityEngine;

// Late-bound assets: a [Late] field left empty is looked up by its id among the assets the
// scene registered.
public static class AssetId
{
    private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

    public static void Register(string id, Object asset)
    {
        _assets[id] = asset;
    }

    // The direct reference when set, else the asset registered under id (null when none).
    public static T Resolve<T>(T direct, string id) where T : Object
    {
        if (direct != null)
        {
            return direct;
        }
        Object asset;
        if (string.IsNullOrEmpty(id) || !_assets.TryGetValue(id, out asset))
        {
            return null;
        }
        return asset as T;
    }
}
