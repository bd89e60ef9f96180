/*
 * Wires the pause, result and options menus to their buttons and hides all three in Awake. Each
 * button calls a method of this class by name through Bind. The pause menu's buttons resume the
 * game before leaving it, and the result menu closes before moving on. _bIsMainMenu records where
 * the options menu was opened, so CloseOptionMenu returns there.
 */
using UnityEngine;

// The pause menu, the result menu and the options menu (opened from the main menu or from the
// pause menu).
public class InGameMenuController : MonoBehaviour
{
    private static InGameMenuController _instance;

    public GameObject _pauseMenu;
    public UIButton _btnResume;
    public UIButton _btnPauseOptions;
    public UIButton _btnPauseMainMenu;
    public UIButton _btnPauseStore;

    public GameObject _resultMenu;
    public SpriteText _txtResultDistance;
    public SpriteText _txtResultMoney;
    public UIButton _btnResultMainMenu;
    public UIButton _btnResultPlayAgain;
    public UIButton _btnResultStore;

    public GameObject _optionMenu;
    public UIButton _btnSound;
    public SpriteText _txtSound;
    public UIButton _btnOptionBack;

    // True while the options menu is open over the main menu.
    public bool _bIsMainMenu;

    public static InGameMenuController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(InGameMenuController)) as InGameMenuController;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        Bind(_btnResume, "OnResume");
        Bind(_btnPauseOptions, "OnPauseOptions");
        Bind(_btnPauseMainMenu, "OnPauseMainMenu");
        Bind(_btnPauseStore, "OnPauseStore");
        Bind(_btnResultMainMenu, "OnResultMainMenu");
        Bind(_btnResultPlayAgain, "OnResultPlayAgain");
        Bind(_btnResultStore, "OnResultStore");
        Bind(_btnSound, "OnSound");
        Bind(_btnOptionBack, "CloseOptionMenu");
        _pauseMenu.SetActiveRecursively(false);
        _resultMenu.SetActiveRecursively(false);
        _optionMenu.SetActiveRecursively(false);
    }

    /// <summary>
    /// Buttons find their handler by the method-name string, so renaming any handler here silently
    /// unbinds its button.
    /// </summary>
    private void Bind(UIButton button, string method)
    {
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = method;
    }

    public void OpenPauseMenu()
    {
        _pauseMenu.SetActiveRecursively(true);
    }

    public void ClosePauseMenu()
    {
        _pauseMenu.SetActiveRecursively(false);
        // Also hides the options menu, which may have been opened from the pause menu.
        _optionMenu.SetActiveRecursively(false);
    }

    void OnResume()
    {
        ClosePauseMenu();
        Game.Instance.Resume();
    }

    void OnPauseOptions()
    {
        // Marks the options as opened from pause, so closing them reopens the pause menu.
        _bIsMainMenu = false;
        _pauseMenu.SetActiveRecursively(false);
        ShowOptionMenu();
    }

    void OnPauseMainMenu()
    {
        ClosePauseMenu();
        // Resumes first so the pause state is not carried into the main menu.
        Game.Instance.Resume();
        Game.Instance.GoToMainMenu();
    }

    void OnPauseStore()
    {
        Game.Instance.Resume();
        Game.Instance.GoToStore();
    }

    public void OpenOptionMenuWithMainMenu()
    {
        _bIsMainMenu = true;
        ShowOptionMenu();
    }

    // Back to where the options were opened from: the main menu (its buttons work again) or the
    // pause menu.
    public void CloseOptionMenu()
    {
        _optionMenu.SetActiveRecursively(false);
        // In the main-menu case the flag is cleared and MainMenuManager resets its state. In the
        // pause case the pause menu reopens only while the game is still paused.
        if (_bIsMainMenu)
        {
            _bIsMainMenu = false;
            MainMenuManager.Instance.ClearState();
        }
        else if (Game.Instance.IsPause())
        {
            _pauseMenu.SetActiveRecursively(true);
        }
    }

    private void ShowOptionMenu()
    {
        _optionMenu.SetActiveRecursively(true);
        UpdateSoundText();
    }

    void OnSound()
    {
        SettingsManager.Instance.SoundEnabled = !SettingsManager.Instance.SoundEnabled;
        // Turning sound off also stops music and sounds already playing; turning it on starts
        // nothing here.
        if (!SettingsManager.Instance.SoundEnabled)
        {
            BGMusic.Instance.StopBGMusic();
            SoundManager.Instance.StopAll();
        }
        UpdateSoundText();
        // The new setting is saved straight away.
        Game.Instance.Save();
    }

    private void UpdateSoundText()
    {
        _txtSound.Text = LocaleManager.Instance.GetString(SettingsManager.Instance.SoundEnabled ? "STR_SOUND_ON" : "STR_SOUND_OFF");
    }

    // Shows the run's distance and the player's money, and offers the reward chests.
    public void OpenResultMenu()
    {
        _resultMenu.SetActiveRecursively(true);
        BGMusic.Instance.PlayOnResultMenu();
        // Distance is floored to whole metres; for example, 153.8 shows as 153 m.
        _txtResultDistance.Text = LocaleManager.Instance.GetString("STR_DISTANCE") + " " + Mathf.FloorToInt(Game.Instance.Player.SelfCarState.Distance) + " m";
        _txtResultMoney.Text = LocaleManager.Instance.GetString("STR_MONEY") + " " + Define.SoftCurrencyChar + Game.Instance.PlayerProfile.CurrentCurrency;
        TaskChestManager.Instance.ShowChests();
    }

    private void CloseResultMenu()
    {
        _resultMenu.SetActiveRecursively(false);
    }

    void OnResultMainMenu()
    {
        CloseResultMenu();
        Game.Instance.GoToMainMenu();
    }

    void OnResultPlayAgain()
    {
        CloseResultMenu();
        Game.Instance.PlayAgain();
    }

    void OnResultStore()
    {
        CloseResultMenu();
        Game.Instance.GoToStore();
    }
}
