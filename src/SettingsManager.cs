using UnityEngine;

// The player's options, saved inside Game's save file.
public class SettingsManager : MonoBehaviour
{
    private const string SAVE_TAG_SOUND_ENABLED = "SoundEnabled";
    private const string SAVE_TAG_USE_ACC_CONTROL = "UseAccControl";

    private static SettingsManager _instance;

    // Defaults are set here, not in Awake: Game.Awake loads the save before this object's Awake.
    private bool _soundEnabled = true;
    private bool _useAccControl;

    public static SettingsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(SettingsManager)) as SettingsManager;
            }
            return _instance;
        }
    }

    public bool SoundEnabled
    {
        get
        {
            return _soundEnabled;
        }
        set
        {
            _soundEnabled = value;
        }
    }

    // Steering by tilting the device instead of the on-screen controls.
    public bool UseAccControl
    {
        get
        {
            return _useAccControl;
        }
        set
        {
            _useAccControl = value;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void Save(SaveObject saveObject, SaveDocument document)
    {
        saveObject[SAVE_TAG_SOUND_ENABLED] = _soundEnabled;
        saveObject[SAVE_TAG_USE_ACC_CONTROL] = _useAccControl;
    }

    public void Load(SaveObject saveObject, SaveDocument document)
    {
        if (saveObject == null)
        {
            return;
        }
        _soundEnabled = saveObject[SAVE_TAG_SOUND_ENABLED] == null || (bool)saveObject[SAVE_TAG_SOUND_ENABLED];
        _useAccControl = (bool)saveObject[SAVE_TAG_USE_ACC_CONTROL];
    }
}
