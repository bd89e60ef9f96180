using UnityEngine;

// Counts the game's launches for the rate-this-game prompt; the count is saved inside Game's save
// file.
public class RateManager : MonoBehaviour
{
    private const string SAVE_TAG_LAUNCH_COUNT = "LaunchCount";

    private static RateManager _instance;

    private int _launchCount;

    public static RateManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(RateManager)) as RateManager;
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    // Start runs after Game.Awake has loaded the saved count.
    private void Start()
    {
        _launchCount++;
        Game.Instance.Save();
    }

    public void Save(SaveObject saveObject, SaveDocument document)
    {
        saveObject[SAVE_TAG_LAUNCH_COUNT] = _launchCount;
    }

    public void Load(SaveObject saveObject, SaveDocument document)
    {
        if (saveObject == null)
        {
            return;
        }
        _launchCount = (int)saveObject[SAVE_TAG_LAUNCH_COUNT];
    }
}
