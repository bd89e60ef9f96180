using System.IO;
using UnityEngine;

/// <summary>
/// The missions, played in the order of _tasks. While a run is in combat the current task is
/// checked against the car's miles; a task finished in a run is completed when the run ends
/// (ChangeCompleteTask): a star is given and the next task follows on the main menu. The index
/// of the current task is kept in this manager's own save file.
/// </summary>
public class TaskManager : MonoBehaviour
{
    private const string SAVE_TAG_CURRENT_TASK = "CurrentTask";

    public TaskData[] _tasks;

    private static TaskManager _instance;

    private int _currentTaskIndex;
    private TaskData _currentTask;
    private bool _currentTaskFinished;
    private bool _needShowChange;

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

    /// <summary>
    /// Set when the car is in combat (run start, revive); the current task is checked only then.
    /// </summary>
    public bool BeginCheckInCombat { get; set; }

    /// <summary>
    /// The task shown to the player; null once every task is done. It moves on to the next task in
    /// InitTaskData, so the result menu still shows the task just completed.
    /// </summary>
    public TaskData CurrentTask => _currentTask;

    /// <summary>
    /// True from the completion of a task at the end of a run until ResetNeedShowChange, for the
    /// result menu to show the change.
    /// </summary>
    public bool NeedShowChange => _needShowChange;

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

    /// <summary>
    /// At the end of a run: a task finished in it is completed, earns a star and is replaced.
    /// </summary>
    public void ChangeCompleteTask()
    {
        BeginCheckInCombat = false;
        if (!_currentTaskFinished)
        {
            return;
        }
        _currentTaskFinished = false;
        _currentTaskIndex++;
        _needShowChange = true;
        Game.Instance.PlayerProfile.CurrentStar++;
        Game.Instance.Save();
        Save();
    }

    public void ResetNeedShowChange()
    {
        _needShowChange = false;
    }

    /// <summary>
    /// A task finished in a run that did not reach its end (the player quit to the menu) is dropped.
    /// </summary>
    public void SetCurrentTaskUnFinish()
    {
        _currentTaskFinished = false;
        BeginCheckInCombat = false;
    }

    /// <summary>
    /// Reads the save file; with no file it starts at the first task and writes one.
    /// </summary>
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
