/*
 * Fills one power-up row from a store entry and the player's profile and turns buy and unlock taps
 * into events for the page. FillData wires the buttons, names them by store id, places the item
 * icon and calls UpdateComponents. That method picks one of three states: consumable (owned count,
 * buy shown), locked bag or repair kit (unlock shown once the star requirement passes), or upgrade
 * (level out of level count, then the next price or MAX). UpdateComponents can be called again to
 * refresh after the profile changes.
 */
using UnityEngine;
using System;

// A row of the power-ups list: a consumable's count and price, or an upgrade's level and next price.
public class ItemSkillCardController : MonoBehaviour
{
    public SpriteText _itemName;
    public SpriteText _level;
    public SpriteText _price;
    public SpriteText _requirement;
    public Transform _itemIconAnchor;
    public UIButton _btnBuy;
    public UIButton _btnUnlock;

    public Action<StoreData> EventBuy;
    public Action<StoreData> EventUnlock;

    private StoreData _storeItemData;
    private PlayerProfile _playerProfile;
    private GameObject _itemIcon;

    // Wired here, not in Awake: a copy of an inactive prefab may not have woken yet.
    public void FillData(StoreData storeData, PlayerProfile playerProfile)
    {
        _storeItemData = storeData;
        _playerProfile = playerProfile;
        string id = storeData.Id;
        _btnBuy.scriptWithMethodToInvoke = this;
        _btnBuy.methodToInvoke = "OnBuy";
        // Button object names carry the store id, so each row's buttons can be told apart by name.
        _btnBuy.gameObject.name = "BtnBuy_" + id;
        _btnUnlock.scriptWithMethodToInvoke = this;
        _btnUnlock.methodToInvoke = "OnUnlock";
        _btnUnlock.gameObject.name = "BtnUnlock_" + id;

        _itemName.Text = storeData.ItemData.Name;
        if (storeData.ItemData.ThumbImagePrefab != null)
        {
            _itemIcon = Instantiate(storeData.ItemData.ThumbImagePrefab) as GameObject;
            Utils.SetParent(_itemIcon.transform, _itemIconAnchor);
            _itemIcon.transform.localPosition = Vector3.zero;
        }
        UpdateComponents();
    }

    public void UpdateComponents()
    {
        ItemData item = _storeItemData.ItemData;
        ItemData.ItemTypes type = ItemData.GetItemType(item);
        bool canBuy = false;
        bool canUnlock = false;
        // Cleared on each refresh so the star text does not linger once the requirement is met.
        _requirement.Text = string.Empty;

        // Consumables skip the lock and level checks; the level branch below casts the item to
        // ItemUpdate.
        if (type == ItemData.ItemTypes.Consumption)
        {
            _level.Text = "x " + _playerProfile.PlayerInventory.GetItemAmount(item);
            _price.Text = StoreController.PriceText(item.Id, _storeItemData._id);
            canBuy = true;
        }
        else if (IsLocked())
        {
            bool requirementsMet = StoreController.Instance.BuyHelper.CheckRequirements(_storeItemData.Requirements) == Requirements.CheckResult.Success;
            _level.Text = "Locked";
            _price.Text = StoreController.PriceText(item.Id, _storeItemData.Id);
            if (!requirementsMet)
            {
                _requirement.Text = "Requires " + _storeItemData.Requirements.NumberOfStar + " stars";
            }
            // Unlock shows only when the requirement passes; otherwise neither button shows and
            // the star text gives the reason.
            canUnlock = requirementsMet;
        }
        else
        {
            // Example: NitrogenLevel 2 with 5 levels shows Lv 2 / 5 and prices Levels[2]. At level
            // 5 that index would be out of range, so MAX is shown instead and the buy button is
            // hidden.
            int level = GetLevel();
            int levelCount = Levels.Length;
            _level.Text = "Lv " + level + " / " + levelCount;
            if (level < levelCount)
            {
                _price.Text = StoreController.PriceText(item.Id, Levels[level]._id);
                canBuy = true;
            }
            else
            {
                _price.Text = "MAX";
            }
        }
        _btnBuy.gameObject.SetActiveRecursively(canBuy);
        _btnUnlock.gameObject.SetActiveRecursively(canUnlock);
    }

    private bool IsLocked()
    {
        ItemData.ItemTypes type = ItemData.GetItemType(_storeItemData.ItemData);
        // Only a bag or repair kit can be locked, and only while the inventory amount of that item
        // is 0.
        return (type == ItemData.ItemTypes.SCBagUpdate || type == ItemData.ItemTypes.RepairKitUpdate)
            && _playerProfile.PlayerInventory.GetItemAmount(_storeItemData.ItemData) == 0;
    }

    // The profile's level of this upgrade, which is also the index of the next level to buy.
    private int GetLevel()
    {
        switch (ItemData.GetItemType(_storeItemData.ItemData))
        {
            case ItemData.ItemTypes.NitrogenUpdate: return _playerProfile.NitrogenLevel;
            case ItemData.ItemTypes.ShockUpdate: return _playerProfile.ShockLevel;
            case ItemData.ItemTypes.OnCarUpdate: return _playerProfile.OnCarWeaponLevel;
            case ItemData.ItemTypes.InCarUpdata: return _playerProfile.InCarWeaponLevel;
            case ItemData.ItemTypes.SCBagUpdate: return _playerProfile.SCBagLevel;
            // Any other type falls to RepairKitLevel, consumables included, though
            // UpdateComponents calls this only after the consumable branch.
            default: return _playerProfile.RepairKitLevel;
        }
    }

    // UpdateData[level] is the next level to buy; its id is the price row BuyHelper.BuySkillUpdate reads.
    private UpdateData[] Levels
    {
        get { return ((ItemUpdate)_storeItemData.ItemData).UpdateData; }
    }

    // The page refreshes the rows when a purchase succeeds.
    private void OnBuy()
    {
        StoreController.Instance.BtnTapSfx.Play();
        if (EventBuy != null)
        {
            EventBuy(_storeItemData);
        }
    }

    private void OnUnlock()
    {
        StoreController.Instance.BtnTapSfx.Play();
        // Unlock goes through the unlock panel, which is handed the shown price text and
        // EventUnlock; this row never raises EventUnlock itself.
        StoreController.Instance._unlockPanelController.Open(_storeItemData, _price.Text, EventUnlock);
    }
}
