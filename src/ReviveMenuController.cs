/*
 * Shows the revive offer at the current price, read from Game's ReviveData at Game.ReviveIndex.
 * Reviving checks the profile's hard currency, pays, counts the revive, hides the menu, revives
 * the car and saves. Declining hides the menu and sets the lose state.
 */
using UnityEngine;

// Offered when the car is wrecked: revive for the current revive price (hard currency; it rises
// with each revive up to the last price in ReviveData), or give up and see the results.
public class ReviveMenuController : MonoBehaviour
{
    private static ReviveMenuController _instance;

    public GameObject _reviveMenu;
    public SpriteText _txtCost;
    public SpriteText _txtMessage;
    public UIButton _btnRevive;
    public UIButton _btnDecline;

    public static ReviveMenuController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(ReviveMenuController)) as ReviveMenuController;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        _btnRevive.scriptWithMethodToInvoke = this;
        _btnRevive.methodToInvoke = "OnRevive";
        _btnDecline.scriptWithMethodToInvoke = this;
        _btnDecline.methodToInvoke = "OnDecline";
        _reviveMenu.SetActiveRecursively(false);
    }

    private int CurrentCost
    {
        get
        {
            return Game.Instance.ReviveData._costList[Game.Instance.ReviveIndex];
        }
    }

    public void OpenReviveMenu()
    {
        _reviveMenu.SetActiveRecursively(true);
        _txtCost.Text = LocaleManager.Instance.GetString("STR_REVIVE_COST") + " " + Define.HardCurrencyChar + CurrentCost;
        // Clears a not-enough-currency message left from an earlier opening.
        _txtMessage.Text = string.Empty;
    }

    public void Reset()
    {
        _reviveMenu.SetActiveRecursively(false);
    }

    void OnRevive()
    {
        int cost = CurrentCost;
        PlayerProfile profile = Game.Instance.PlayerProfile;
        // With too little currency the menu stays open and only shows a message.
        if (profile.CurrentHardCurrency < cost)
        {
            _txtMessage.Text = LocaleManager.Instance.GetString("STR_REVIVE_NOT_ENOUGH");
            return;
        }
        // The revive number is ReviveTimes + 1 before the increment, so the first revive is logged
        // as Revive 1. When the wallet call returns false, the cost is taken from the local
        // profile instead.
        if (!GWalletHelper.SubtractCurrency(cost, "DEBIT_REVIVE", "Revive " + (Game.Instance.ReviveTimes + 1)))
        {
            Cost price = new Cost();
            price.HardCurrency = cost;
            profile.ApplyCost(price);
        }
        Game.Instance.ReviveTimes++;
        _reviveMenu.SetActiveRecursively(false);
        Game.Instance.Revive();
        // Saving comes last, after the cost is paid and the revive is counted.
        Game.Instance.Save();
    }

    void OnDecline()
    {
        _reviveMenu.SetActiveRecursively(false);
        Game.Instance.SetGameState(Game.GameState.GS_Lose);
    }
}
