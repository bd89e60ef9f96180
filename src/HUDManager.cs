/*
 * Drives the in-run HUD under _hudRoot, which Awake hides and ShowHUD reveals. While the HUD is
 * shown, Update runs the power-up countdown and writes the car's whole metres to the distance text
 * during play. Init, Reset and ShowHUD clear or restore the panels before a run. The pause button
 * and the record panel call back by method name. _showCarController remembers whether steering is
 * wanted, so ShowHUD can restore it.
 */
using UnityEngine;

// The in-run HUD: distance, pause button, power-up timer, super nitro and super shock controls,
// the on-screen steering and the record panel. Hidden on the menus, shown when a run starts.
public class HUDManager : MonoBehaviour
{
    private static HUDManager _instance;

    public GameObject _hudRoot;
    public UIButton _btnPause;
    public SuperShockButton _superShockBtn;
    public SpriteText _yourRecordPanel;
    public SpriteText _breakRecordPanel;
    public SpriteText _txtDistance;
    public PickupItem _powerupIcon;
    public float _powerupDuration = 5f;
    public GameObject _carControllerUI;
    public SpriteText _superNitrogenUI;
    public SfxPlayer _cheerSfx;
    public float _recordPanelShowTime = 3f;

    // Set by the game about 1.5 s into a run; the pause button does nothing before that.
    [HideInInspector]
    public bool startPausing;

    /// <summary>
    /// True between ShowHUD and HideAll; Update and Resume do nothing while it is false.
    /// </summary>
    private bool _shown;
    private bool _showCarController = true;
    private float _powerupTimeLeft;
    /// <summary>
    /// -1 matches no distance, so the first Update in play writes the text.
    /// </summary>
    private int _shownDistance = -1;

    public static HUDManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(HUDManager)) as HUDManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        // The button calls OnPauseButton by name, so renaming that method breaks the pause button.
        _btnPause.scriptWithMethodToInvoke = this;
        _btnPause.methodToInvoke = "OnPauseButton";
        HideAll();
    }

    void Update()
    {
        if (!_shown)
        {
            return;
        }
        if (_powerupTimeLeft > 0f)
        {
            _powerupTimeLeft -= Time.deltaTime;
            _powerupIcon.TimeValue = Mathf.Max(0f, _powerupTimeLeft);
            // The icon darkens as time runs out: with a duration of 5 and 2 seconds left, this
            // gives 1 - 2/5 = 0.6.
            _powerupIcon.BlackValue01 = 1f - _powerupIcon.TimeValue / _powerupDuration;
            if (_powerupTimeLeft <= 0f)
            {
                _powerupIcon.gameObject.SetActiveRecursively(false);
            }
        }
        if (Game.Instance.gameState == Game.GameState.GS_Play && Game.Instance.Player != null)
        {
            int distance = Mathf.FloorToInt(Game.Instance.Player.SelfCarState.Distance);
            // The text is rebuilt only when the whole metre changes; for example, 12.2 and 12.9
            // both show 12 m.
            if (distance != _shownDistance)
            {
                _shownDistance = distance;
                _txtDistance.Text = distance + " m";
            }
        }
    }

    // Clears the run's numbers before a run.
    public void Init()
    {
        // This matches the text written below, so Update rewrites it only once the car passes 1 m.
        _shownDistance = 0;
        _txtDistance.Text = "0 m";
        _powerupTimeLeft = 0f;
    }

    public void Reset()
    {
        // This also cancels a pending HideYourRecordPanel, so the record panel is hidden directly
        // below.
        CancelInvoke();
        _powerupTimeLeft = 0f;
        _powerupIcon.gameObject.SetActiveRecursively(false);
        _yourRecordPanel.gameObject.SetActiveRecursively(false);
        _breakRecordPanel.gameObject.SetActiveRecursively(false);
        _superNitrogenUI.gameObject.SetActiveRecursively(false);
        _superShockBtn.Hide(noTween: true);
    }

    public void HideAll()
    {
        _shown = false;
        _hudRoot.SetActiveRecursively(false);
    }

    public void ShowHUD()
    {
        _shown = true;
        _hudRoot.SetActiveRecursively(true);
        _btnPause.Hide(false);
        // A power-up that is still running keeps its icon; otherwise the icon stays hidden.
        _powerupIcon.gameObject.SetActiveRecursively(_powerupTimeLeft > 0f);
        _yourRecordPanel.gameObject.SetActiveRecursively(false);
        _breakRecordPanel.gameObject.SetActiveRecursively(false);
        _superNitrogenUI.gameObject.SetActiveRecursively(false);
        _carControllerUI.SetActiveRecursively(_showCarController);
        // Nothing in the game uses the shock, so its button stays hidden.
        _superShockBtn.Hide(noTween: true);
    }

    public void Pause()
    {
        _btnPause.Hide(true);
    }

    public void Resume()
    {
        // Keeps the pause button hidden when the game resumes while the HUD itself is hidden.
        if (_shown)
        {
            _btnPause.Hide(false);
        }
    }

    public void HidePauseButton()
    {
        _btnPause.Hide(true);
    }

    public void ShowPauseButton()
    {
        _btnPause.Hide(false);
    }

    void OnPauseButton()
    {
        // Taps are ignored until startPausing is set and while the game is already paused, so a
        // second tap cannot pause twice.
        if (!startPausing || Game.Instance.IsPause())
        {
            return;
        }
        Game.Instance.Pause(true);
        InGameMenuController.Instance.OpenPauseMenu();
    }

    // Shows the miles driven so far for a few seconds at the start of a run.
    public void ShowYourRecordPanel()
    {
        _yourRecordPanel.gameObject.SetActiveRecursively(true);
        _yourRecordPanel.Text = LocaleManager.Instance.GetString("STR_YOUR_RECORD") + " " + (int)Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage;
        // The panel is hidden again by name after _recordPanelShowTime, and Reset cancels that
        // hide.
        Invoke("HideYourRecordPanel", _recordPanelShowTime);
    }

    void HideYourRecordPanel()
    {
        _yourRecordPanel.gameObject.SetActiveRecursively(false);
    }

    // Shows the super nitro count when the player owns nitro charges.
    public void CheckAndShowSuperNitrogenUI()
    {
        int amount = OwnedAmount("Nitro");
        _superNitrogenUI.gameObject.SetActiveRecursively(amount > 0);
        if (amount > 0)
        {
            _superNitrogenUI.Text = LocaleManager.Instance.GetString("STR_SUPER_NITRO") + " " + amount;
        }
    }

    // Shows the power-up icon; it darkens from the bottom as the power-up's time runs out.
    public void ShowPowerupIcon(CollectiblesManager.CollectiblesType type)
    {
        _powerupTimeLeft = _powerupDuration;
        _powerupIcon.gameObject.SetActiveRecursively(true);
        _powerupIcon._name.Text = type.ToString();
        _powerupIcon.TimeValue = _powerupDuration;
        _powerupIcon.BlackValue01 = 0f;
    }

    public void PlayCheerSfx()
    {
        _cheerSfx.Play();
    }

    public void ActiveShowCarController()
    {
        _showCarController = true;
        if (_shown)
        {
            _carControllerUI.SetActiveRecursively(true);
        }
    }

    public void DisableShowCarController()
    {
        _showCarController = false;
        // Hidden at once whether or not the HUD is shown; ActiveShowCarController reveals it again
        // only while the HUD is shown.
        _carControllerUI.SetActiveRecursively(false);
    }

    private static int OwnedAmount(string itemId)
    {
        ItemData item = Game.Instance.ItemDatabase[itemId];
        // An item lookup that gives null counts as zero owned.
        return item != null ? Game.Instance.PlayerProfile.PlayerInventory.GetItemAmount(item) : 0;
    }
}
