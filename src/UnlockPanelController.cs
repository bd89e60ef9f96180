/*
 * Shows a confirm/cancel panel for one store item. Open stores the store data and callback,
 * activates the panel and fills in the name and price. The two buttons, wired by method name in
 * Awake, call Confirm or Close. Confirm keeps the pending data and callback before Close clears
 * them, so the callback still gets the item, and then it runs the callback after the tap sound.
 */
using UnityEngine;
using System;

// Confirmation panel for unlocking a locked power-up: shows the item and its price, and on OK
// hands the store data to the callback given by the card.
public class UnlockPanelController : MonoBehaviour
{
    public SpriteText _itemName;
    public SpriteText _price;
    public UIButton _btnConfirm;
    public UIButton _btnCancel;

    private bool _isMenuOpen;
    private StoreData _storeData;
    private Action<StoreData> _onConfirm;

    public bool IsMenuOpen
    {
        get { return _isMenuOpen; }
    }

    private void Awake()
    {
        // The button finds its method by name, so renaming Confirm or Close means changing these
        // strings too.
        _btnConfirm.scriptWithMethodToInvoke = this;
        _btnConfirm.methodToInvoke = "Confirm";
        _btnCancel.scriptWithMethodToInvoke = this;
        _btnCancel.methodToInvoke = "Close";
    }

    public void Open(StoreData storeData, string priceText, Action<StoreData> onConfirm)
    {
        _storeData = storeData;
        _onConfirm = onConfirm;
        gameObject.SetActiveRecursively(true);
        _itemName.Text = storeData.ItemData.Name;
        _price.Text = priceText;
        _isMenuOpen = true;
    }

    public void Close()
    {
        _isMenuOpen = false;
        _storeData = null;
        _onConfirm = null;
        gameObject.SetActiveRecursively(false);
    }

    private void Confirm()
    {
        // These are taken before Close nulls both fields. The callback runs after the panel is
        // already closed, so it can open the panel again.
        StoreData storeData = _storeData;
        Action<StoreData> onConfirm = _onConfirm;
        Close();
        StoreController.Instance.BtnTapSfx.Play();
        if (onConfirm != null)
        {
            onConfirm(storeData);
        }
    }
}
