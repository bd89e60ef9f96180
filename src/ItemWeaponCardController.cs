/*
 * Fills one weapon card from a store entry and the profile and passes buy, equip and detail taps
 * to the deck as events. FillData wires and names the three buttons, places the icon and calls
 * UpdateComponents. That method keys everything on whether the inventory holds the weapon: not
 * owned shows the price and buy, owned shows Owned or Equipped and equip; then it refreshes an
 * info panel found among the card's children. DisableButton and EnableButton switch input on all
 * three buttons together.
 */
using UnityEngine;
using System;

// A weapon card of the weapons deck: name, icon, price while not owned, state, and the buy,
// equip and detail buttons. The weapon info panel sits under it.
public class ItemWeaponCardController : MonoBehaviour
{
    public SpriteText _itemName;
    public SpriteText _price;
    public SpriteText _state;
    public Transform _itemIconAnchor;
    public UIButton _btnBuy;
    public UIButton _btnEquip;
    public UIButton _btnDetail;

    public Action<StoreData> EventBuy;
    public Action<ItemData> EventDetail;
    public Action<ItemData> EventEquip;

    private StoreData _storeItemData;
    private PlayerProfile _playerProfile;
    private GameObject _itemIcon;

    public StoreData StoreItemData
    {
        get { return _storeItemData; }
    }

    // Wired here, not in Awake: a copy of an inactive prefab may not have woken yet.
    public void FillData(StoreData storeData, PlayerProfile playerProfile)
    {
        _storeItemData = storeData;
        _playerProfile = playerProfile;
        string id = storeData.Id;
        Wire(_btnBuy, "OnBuy", "BtnBuyWeapon_" + id);
        Wire(_btnEquip, "OnEquip", "BtnEquip_" + id);
        Wire(_btnDetail, "OnDetail", "BtnDetail_" + id);

        _itemName.Text = storeData.ItemData.Name;
        if (storeData.ItemData.ThumbImagePrefab != null)
        {
            _itemIcon = Instantiate(storeData.ItemData.ThumbImagePrefab) as GameObject;
            Utils.SetParent(_itemIcon.transform, _itemIconAnchor);
            _itemIcon.transform.localPosition = Vector3.zero;
        }
        UpdateComponents();
    }

    /// <summary>
    /// Buttons call back by method name, so the strings passed here must match the private handlers
    /// below.
    /// </summary>
    private void Wire(UIButton button, string method, string name)
    {
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = method;
        button.gameObject.name = name;
    }

    public void UpdateComponents()
    {
        ItemData item = _storeItemData.ItemData;
        bool owned = _playerProfile.PlayerInventory.GetItemAmount(item) > 0;
        if (owned)
        {
            _price.Text = string.Empty;
            // The equip button stays shown even when this weapon is already the equipped one.
            _state.Text = _playerProfile.IsEquipped(item) ? "Equipped" : "Owned";
        }
        else
        {
            _price.Text = StoreController.PriceText(item.Id, _storeItemData._id);
            _state.Text = string.Empty;
        }
        _btnBuy.gameObject.SetActiveRecursively(!owned);
        _btnEquip.gameObject.SetActiveRecursively(owned);

        // Looked up on every refresh rather than kept; GetComponentInChildren also checks this
        // object and skips inactive children.
        WeaponItemInfoController info = GetComponentInChildren<WeaponItemInfoController>();
        if (info != null)
        {
            info.UpdateWeaponInfo();
        }
    }

    // Cards away from the front of the deck do not take taps.
    public void DisableButton()
    {
        _btnBuy.controlIsEnabled = false;
        _btnEquip.controlIsEnabled = false;
        _btnDetail.controlIsEnabled = false;
    }

    public void EnableButton()
    {
        _btnBuy.controlIsEnabled = true;
        _btnEquip.controlIsEnabled = true;
        _btnDetail.controlIsEnabled = true;
    }

    private void OnBuy()
    {
        StoreController.Instance.BtnTapSfx.Play();
        if (EventBuy != null)
        {
            EventBuy(_storeItemData);
        }
        // Refreshes right after the event, so a purchase the handler completes at once shows
        // immediately; if nothing was bought, the card comes out unchanged.
        UpdateComponents();
    }

    private void OnEquip()
    {
        StoreController.Instance.BtnTapSfx.Play();
        if (EventEquip != null)
        {
            // Equip and detail pass the item, while buy passes the store entry.
            EventEquip(_storeItemData.ItemData);
        }
    }

    private void OnDetail()
    {
        StoreController.Instance.BtnTapSfx.Play();
        if (EventDetail != null)
        {
            EventDetail(_storeItemData.ItemData);
        }
    }
}
