using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Sends the game's analytics events through AFlurry. Remembers in its own save file which
// once-only events were already sent and how many in-app purchases were started.
public class FlurryManager : MonoBehaviour
{
    private const string SAVE_TAG_SENT_ONCE = "SentOnce";
    private const string SAVE_TAG_IAP_BUY_COUNT = "IapBuyCount";

    private static FlurryManager _instance;

    private readonly List<string> _sentOnce = new List<string>();
    private int _iapBuyCount;

    public static FlurryManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(FlurryManager)) as FlurryManager;
            }
            return _instance;
        }
    }

    public static string SaveFileName => "flurrymanager";

    private static string SaveFilePath => Path.Combine(Application.persistentDataPath, SaveFileName);

    // Runs started since the player last left for the menu or the store (Game.SendFlurryForRetry
    // reports and clears it). Not saved.
    public int RetryTimeInASession { get; set; }

    private void Awake()
    {
        _instance = this;
        Load();
    }

    public void AddEvent(FlurryEvent flurryEvent)
    {
        if (flurryEvent.OnlyOnce)
        {
            if (_sentOnce.Contains(flurryEvent.Name))
            {
                return;
            }
            _sentOnce.Add(flurryEvent.Name);
            Save();
        }
        if (flurryEvent is FlurryEventGamePlayStart)
        {
            RetryTimeInASession++;
        }
        flurryEvent.Send();
    }

    public void OnBuyIAP()
    {
        _iapBuyCount++;
        AFlurry.LogEvent("WH_buy_iap_start", _iapBuyCount.ToString());
        Save();
    }

    // Reads the save file; with no file it starts empty and writes one.
    public void Load()
    {
        _sentOnce.Clear();
        _iapBuyCount = 0;
        SaveDocument document = SaveDocument.Load(SaveFilePath);
        if (document == null)
        {
            Save();
            return;
        }
        SaveArray sentOnce = document.Root[SAVE_TAG_SENT_ONCE] as SaveArray;
        if (sentOnce != null)
        {
            foreach (SaveValue name in sentOnce)
            {
                _sentOnce.Add((string)name);
            }
        }
        _iapBuyCount = (int)document.Root[SAVE_TAG_IAP_BUY_COUNT];
    }

    private void Save()
    {
        SaveDocument document = new SaveDocument();
        SaveArray sentOnce = new SaveArray();
        foreach (string name in _sentOnce)
        {
            sentOnce.Add(name);
        }
        document.Root[SAVE_TAG_SENT_ONCE] = sentOnce;
        document.Root[SAVE_TAG_IAP_BUY_COUNT] = _iapBuyCount;
        document.Save(SaveFilePath);
    }
}
