/*
 * Shows and hides the missions panel and posts the current mission as a corner tip.
 * ShowUnlockTaskPanel reads TaskManager's current task and shows either the featured mission card
 * filled from it or a localized no-mission text. CloseAllTaskPanel, wired to the close button in
 * Awake, hides the panel, drops the card's icon and clears the main menu state. _showing records
 * which of the two ran last.
 */
using UnityEngine;

// The missions panel (the featured mission: the task the player is on) and the mission tip shown
// when a run starts.
public class InGameTaskUIController : MonoBehaviour
{
    private static InGameTaskUIController _instance;

    public GameObject _taskPanel;
    public FeaturedMissionController _featuredMission;
    public SpriteText _txtNoMission;
    public UIButton _btnClose;

    private bool _showing;

    public static InGameTaskUIController Instance
    {
        get
        {
            // Falls back to a scene search when Instance is read before this object's Awake has
            // set _instance.
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(InGameTaskUIController)) as InGameTaskUIController;
            }
            return _instance;
        }
    }

    public bool Showing => _showing;

    void Awake()
    {
        _instance = this;
        _btnClose.scriptWithMethodToInvoke = this;
        // The close button calls back by method name, so this string must match CloseAllTaskPanel
        // exactly.
        _btnClose.methodToInvoke = "CloseAllTaskPanel";
        _taskPanel.SetActiveRecursively(false);
    }

    public void ShowUnlockTaskPanel()
    {
        _showing = true;
        _taskPanel.SetActiveRecursively(true);
        TaskData task = TaskManager.Instance.CurrentTask;
        // Exactly one of the card and the no-mission text is active, chosen by whether there is a
        // current task.
        _featuredMission.gameObject.SetActiveRecursively(task != null);
        _txtNoMission.gameObject.SetActiveRecursively(task == null);
        if (task != null)
        {
            _featuredMission.SetFeaturedMissionInfo(task);
        }
        else
        {
            _txtNoMission.Text = LocaleManager.Instance.GetString("STR_NO_MISSION");
        }
    }

    // Closes the panel and lets the main menu take presses again.
    public void CloseAllTaskPanel()
    {
        _showing = false;
        _featuredMission.DestroyIcon();
        _taskPanel.SetActiveRecursively(false);
        if (MainMenuManager.Instance != null)
        {
            MainMenuManager.Instance.ClearState();
        }
    }

    public void ShowCurrentTaskTip()
    {
        TaskData task = TaskManager.Instance.CurrentTask;
        if (task != null)
        {
            HUDCornerTips.Instance.ShowTip(LocaleManager.Instance.GetString("STR_CURRENT_MISSION") + " " + task.Title);
        }
    }
}
