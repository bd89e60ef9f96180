using System.IO;
using UnityEngine;

// Puts this install into test group 0 or 1 once, reports the group to analytics, and keeps it in
// its own save file.
public class ABTestManager : MonoBehaviour
{
    private const string SAVE_TAG_GROUP = "Group";
    private const int GROUP_COUNT = 2;

    private static ABTestManager _instance;

    private int _group;

    public static ABTestManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(ABTestManager)) as ABTestManager;
            }
            return _instance;
        }
    }

    public static string SaveFileName => "abtestmanager";

    private static string SaveFilePath => Path.Combine(Application.persistentDataPath, SaveFileName);

    private void Awake()
    {
        _instance = this;
        Load();
    }

    // Reads the group from the save file; with no file it picks a group and writes one.
    public void Load()
    {
        SaveDocument document = SaveDocument.Load(SaveFilePath);
        if (document != null && document.Root[SAVE_TAG_GROUP] != null)
        {
            _group = (int)document.Root[SAVE_TAG_GROUP];
            return;
        }
        _group = Random.Range(0, GROUP_COUNT);
        AFlurry.LogEvent("AB_TEST_GROUP", _group.ToString());
        Save();
    }

    private void Save()
    {
        SaveDocument document = new SaveDocument();
        document.Root[SAVE_TAG_GROUP] = _group;
        document.Save(SaveFilePath);
    }
}
