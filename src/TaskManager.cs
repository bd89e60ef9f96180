using System.IO;
using UnityEngine;

// The missions, in the order of _tasks; a task finished in a run is completed when the run ends.
public class TaskManager : MonoBehaviour
{
    private const string SAVE_TAG_CURRENT_TASK = "CurrentTask";

    public TaskData[] _tasks;

    private static TaskManager _instance;

    private int _currentTaskIndex;
    private TaskData _currentTask;
    private bool _currentTaskFinished;

    public static TaskManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(TaskManager)) as TaskManager;
            }
            return _instance;
        }
    }

    public static string SaveFileName => "taskmanager";

    private static string SaveFilePath => Path.Combine(Application.persistentDataPath, SaveFileName);

    // Set when the car is in combat (run start, revive); the current task is checked only then.
    public bool BeginCheckInCombat { get; set; }

    // The task shown to the player and checked in a run; null once every task is done.
    public TaskData CurrentTask => _currentTask;

    private void Awake()
    {
        _instance = this;
        Load();
    }

    private void Update()
    {
        if (!BeginCheckInCombat || _currentTaskFinished || _currentTask == null)
        {
            return;
        }
        Game game = Game.Instance;
        if (game == null || game.gameState != Game.GameState.GS_Play || game.Player == null)
        {
            return;
        }
        if (game.Player.SelfCarState.GetMiles >= _currentTask.Miles)
        {
            _currentTaskFinished = true;
            BeginCheckInCombat = false;
        }
    }

    public void InitTaskData()
    {
        _currentTask = _tasks != null && _currentTaskIndex < _tasks.Length ? _tasks[_currentTaskIndex] : null;
    }

    // At the end of a run: a task finished in it is completed, earns a star and is replaced.
    public void ChangeCompleteTask()
    {
        BeginCheckInCombat = false;
        if (!_currentTaskFinished)
        {
            return;
        }
        _currentTaskFinished = false;
        _currentTaskIndex++;
        InitTaskData();
        Game.Instance.PlayerProfile.CurrentStar++;
        VoiceDirector voice = Utils.Voice;
        if (voice != null)
        {
            voice.PlayWhenGetAStar();
        }
        Game.Instance.Save();
        Save();
    }

    // Nothing here animates a task change, so there is no flag to clear.
    public void ResetNeedShowChange()
    {
    }

    // A task finished in a run that did not reach its end (the player left for the menu or the
    // store) is dropped.
    public void SetCurrentTaskUnFinish()
    {
        _currentTaskFinished = false;
        BeginCheckInCombat = false;
    }

    // Reads the save file; with no file it starts at the first task and writes one.
    public void Load()
    {
        SaveDocument document = SaveDocument.Load(SaveFilePath);
        _currentTaskFinished = false;
        if (document == null)
        {
            _currentTaskIndex = 0;
            Save();
        }
        else
        {
            _currentTaskIndex = (int)document.Root[SAVE_TAG_CURRENT_TASK];
        }
        InitTaskData();
    }

    private void Save()
    {
        SaveDocument document = new SaveDocument();
        document.Root[SAVE_TAG_CURRENT_TASK] = _currentTaskIndex;
        document.Save(SaveFilePath);
    }
}
