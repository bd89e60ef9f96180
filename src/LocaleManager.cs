using System.Collections.Generic;
using LitJson;
using UnityEngine;

// Looks up display strings by key in Resources/Locale.json. A text that is not a key comes back
// unchanged, so callers may pass either a key or a ready string.
public class LocaleManager : MonoBehaviour
{
    private static LocaleManager _instance;

    private Dictionary<string, string> _strings;

    public static LocaleManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(LocaleManager)) as LocaleManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public string GetString(string key)
    {
        if (_strings == null)
        {
            TextAsset asset = Resources.Load("Locale") as TextAsset;
            _strings = asset != null ? JsonMapper.ToObject<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
        }
        string text;
        if (key != null && _strings.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
