/*
 * Handles store purchases for one player profile. It checks whether soft and hard currency cover a
 * price, charges it, and grants bullets, upgrade levels or items. It also credits in-app purchases
 * once they complete. Prices come from StorePriceManager and are tested with CheckCost. They are
 * charged through GWalletHelper, and the profile deducts the cost itself when the hard-currency
 * wallet call returns false; each result is then saved through Game.Instance.Save and announced
 * through the public events. Store entries pass through _storeData, which holds one pending entry:
 * BuyItem sets it, currency-priced entries are settled at once by BuySuccessed or BuyFailed, and
 * entries with a valid IapCost stay pending until OnIAPPurchaseSucceeded matches the product id.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Holds the profile it charges and the pending store entry. The upgrade and bullet methods work on
/// the profile directly and do not use _storeData, but their failures still go through BuyFailed,
/// which clears it.
/// </summary>
public class BuyHelper
{
    /// <summary>
    /// Store entry of the purchase in progress. BuyItem, BuyItemWithBundle and the IAP handlers set
    /// it, and a completed grant or BuyFailed clears it. While it is non-null, BuyItemWithBundle
    /// and PurchasePresentedTriggerHandler return without acting.
    /// </summary>
    private StoreData _storeData;
    /// <summary>
    /// Keeps the bundle entry while its contents are announced after _storeData has been cleared,
    /// and is reset to null once the bundle is saved.
    /// </summary>
    private StoreData _storeDataWithIapBundle;
	private PlayerProfile _playerProfile;
	/// <summary>
	/// Raised after bullets are refilled by either BuyBullet overload, before the save.
	/// </summary>
	public System.Action EventOnBuySuccess;
    /// <summary>
    /// Raised by BuySkillUpdate after a level is bought, before the analytics event and the save.
    /// </summary>
    public System.Action EventOnBuyUpdateItemSuccess;
    /// <summary>
    /// Raised with the granted entry after an unlock upgrade, a currency-priced store item, or an
    /// IAP car or currency pack.
    /// </summary>
    public System.Action<StoreData> EventOnBuyStoreDataSuccess;
    public System.Action<StoreData> EventOnBuyStoreDataSuccessWithBundle;
    /// <summary>
    /// Raised three times per credited IAP bundle, once with the store entry of each bundled item;
    /// _storeData is already null at that point.
    /// </summary>
    public System.Action<StoreData> EventOnBuyStoreDataWithBundle;

	/// <summary>
	/// A null profile is logged as an error but still stored, and later methods read it without
	/// checking again.
	/// </summary>
	public BuyHelper(PlayerProfile playerProfile)
	{
		if(playerProfile == null)
		{
			Debug.LogError ("BuyHelper init error");
		}
		_playerProfile = playerProfile;
	}
    
    /// <summary>
    /// Exposes the pending store entry; null when no purchase is open.
    /// </summary>
    public StoreData StoreData
    {
        get
        {
            return _storeData;
        }
    }
    #region The code used for the checking cost
    /// <summary>
    /// Returns a flag set rather than a bool: each currency that the price exceeds ORs
    /// FailedCurrency into the result, so callers mask it with a bitwise AND. Both currencies set
    /// the same flag, so the result does not say which one was short. Example: Currency 150 against
    /// a balance of 100 sets FailedCurrency even when hard currency is covered; a price equal to
    /// the balance passes.
    /// </summary>
    public Cost.CheckResult CheckCost(Cost cost)
	{
		Cost.CheckResult result = Cost.CheckResult.Success;
		if(cost.Currency > _playerProfile.CurrentCurrency)
		{
			result |= Cost.CheckResult.FailedCurrency;
		}

		if(cost.HardCurrency > _playerProfile.CurrentHardCurrency)
		{
			result |= Cost.CheckResult.FailedCurrency;
		}

		return result;
	}
	#endregion

	#region The code used for the buying
    /// <summary>
    /// Reasons handed to BuyFailed. It shows popups only for FailedIAP, FailedIAPTimeout and
    /// FailedCostCurrency; any other value only goes through its analytics step and the clearing of
    /// _storeData.
    /// </summary>
    public enum BuyResult
    {
        Success,
        SugestedItemSuccess,
        FailedCostCurrency,
        FailedCancel,
        FailedSugestedItemCancel,
        FailedIAP,
        FailedIAPCancelled,
        FailedIAPTimeout,
        FailedAnotherOrderInProgress,
    }
    
    /// <summary>
    /// Refills several weapons for one charge. It sums each weapon's missing-bullet price into soft
    /// currency, checks that total once, deducts it with ApplyCost without going through
    /// GWalletHelper, and sets every weapon to its full AmmoAmount. There is no zero-total test, so
    /// a set of full weapons still raises EventOnBuySuccess and saves.
    /// </summary>
    public void BuyBullet(WeaponData[] wds, bool externalConfirmation)
    {
        Cost cost = new Cost();
        foreach (WeaponData wd in wds)
        {
            cost.Currency += CalculateFullBulletPrice(wd);
        }

        Cost.CheckResult checkResult = CheckCost(cost);
        if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
        {
            BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
        }
        else
        {
            // The cost is taken before any bullets are set, so a failed check leaves every weapon
            // unchanged.
            _playerProfile.ApplyCost(cost);

            foreach (WeaponData wd in wds)
            {
                _playerProfile.SetWeaponBullet(wd, wd.AmmoAmount);
            }

            if (EventOnBuySuccess != null)
            {
                EventOnBuySuccess();
            }

            // The save follows the event, so subscribers see the refilled state before it is
            // written.
            Game.Instance.Save();
        }
    }

    /// <summary>
    /// Only tells whether the player can afford money in soft currency; nothing is deducted. A zero
    /// or negative amount returns false without looking at the balance.
    /// </summary>
    public bool AppleWeaponRefill(int money)
    {
        if (money > 0)
        {
            Cost cost = new Cost();
            cost.Currency = money;

            Cost.CheckResult checkResult = CheckCost(cost);
            // Compared with == rather than masked, so any failure flag makes the answer false.
            if (checkResult == Cost.CheckResult.Success)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Refills one weapon. Its price is the missing bullets times BulletPrice; a full weapon prices
    /// at 0, and the method then returns with no event, save or failure popup.
    /// </summary>
    public void BuyBullet(WeaponData wd, bool externalConfirmation)
    {
        Cost cost = new Cost();
        cost.Currency = CalculateFullBulletPrice(wd);

        if (cost.Currency > 0)
        {
            Cost.CheckResult checkResult = CheckCost(cost);
            if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
            {
                BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
            }
            else
            {
                // The soft-currency debit always goes through GWalletHelper. When the
                // hard-currency SubtractCurrency call returns false, ApplyCost deducts the whole
                // Cost, soft part included, from the local profile. The upgrade and store
                // purchases below follow this same pattern.
                GWalletHelper.SubtractSoftCurrency(cost.Currency,"DEBIT_SC", "Bought Bullets for "+wd._id);
                if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency,"DEBIT_IN_APP_PURCHASE", "Bought Bullets for " + wd._id))
                {
                    _playerProfile.ApplyCost(cost);
                }
                // AmmoAmount is the full count CalculateFullBulletPrice measures against, so this
                // sets the weapon to full rather than adding bullets.
                _playerProfile.SetWeaponBullet(wd, wd.AmmoAmount);

                if (EventOnBuySuccess != null)
                {
                    EventOnBuySuccess();
                }

                Game.Instance.Save();
            }
        }
    }
    /// <summary>
    /// Buys a store entry whose item is added to the inventory as an unlock. Both prices are looked
    /// up by item id and entry Id, checked, then charged. The item is added and the profile saved
    /// before EventOnBuyStoreDataSuccess fires. Only repair-kit and SC-bag upgrades send analytics,
    /// on both the failure and the success path; other item types are bought without them.
    /// </summary>
    public void BuyUnlockSkillUpdate(StoreData data)
    {
        Cost cost = new Cost();
        cost.Currency = StorePriceManager.GetFinalDataById(data.ItemData.Id, data.Id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
        cost.HardCurrency = StorePriceManager.GetFinalDataById(data.ItemData.Id, data.Id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);

        Cost.CheckResult checkResult = CheckCost(cost);
        if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
        {
            if (data.ItemData.GetItemType() == ItemData.ItemTypes.RepairKitUpdate)
            {
                FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_repair_failed", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage));
            }

            if (data.ItemData.GetItemType() == ItemData.ItemTypes.SCBagUpdate)
            {
                FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_goldbag_failed", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage));
            }
            BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
        }
        else
        {
            GWalletHelper.SubtractSoftCurrency(cost.Currency, "DEBIT_SC", "Bought Unlock Skill Update for " + data.ItemData.Id);
            if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency, "DEBIT_IN_APP_PURCHASE", "Bought Unlock Skill Update for " + data.ItemData.Id))
            {
                _playerProfile.ApplyCost(cost);
            }
            _playerProfile.PlayerInventory.AddItem(data.ItemData);

            if (data.ItemData.GetItemType() == ItemData.ItemTypes.RepairKitUpdate)
            {
                FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_repair", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage));
            }

            if (data.ItemData.GetItemType() == ItemData.ItemTypes.SCBagUpdate)
            {
                FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_goldbag", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage));
            }
            // Here the save comes before EventOnBuyStoreDataSuccess, the reverse of the BuyBullet
            // order.
            Game.Instance.Save();

            if (EventOnBuyStoreDataSuccess != null)
            {
                EventOnBuyStoreDataSuccess(data);
            }
        }
    }
    /// <summary>
    /// Buys the next level of one of six upgrade lines. Each branch reads the profile's current
    /// level, uses it as the index into the item's UpdateData to price the next step, and
    /// increments the level on success. Example: NitrogenLevel 2 with three UpdateData entries
    /// prices UpdateData[2] and leaves the level at 3. At level 3 the Length &gt; level test fails
    /// and the call does nothing, with no event or popup. Item types outside the six fall through
    /// with no effect.
    /// </summary>
    public void BuySkillUpdate(ItemData data)
    {
        Cost cost = new Cost();

        if (ItemData.GetItemType(data) == ItemData.ItemTypes.NitrogenUpdate)
        {
            int level = _playerProfile.NitrogenLevel;
            ItemNitrogenUpdate nu = (ItemNitrogenUpdate)data;
            if (nu.UpdateData.Length > level)
            {

                cost.Currency = StorePriceManager.GetFinalDataById(nu.Id, nu.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
                cost.HardCurrency = StorePriceManager.GetFinalDataById(nu.Id, nu.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);

                Cost.CheckResult checkResult = CheckCost(cost);
                if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
                {
                    // Analytics receive the level before the purchase, the same value used as the
                    // UpdateData index.
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_nitro_failed", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
                }
                else
                {
                    // The log text names the level being bought as NitrogenLevel + 1, read before
                    // the increment below; moving the increment above these calls would shift that
                    // number by one.
                    GWalletHelper.SubtractSoftCurrency(cost.Currency, "DEBIT_SC", "Bought Nitrogen Update for " + nu.Id + " Level " + (_playerProfile.NitrogenLevel + 1));
                    if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency, "DEBIT_IN_APP_PURCHASE", "Bought Nitrogen Update for " + nu.Id + " Level " + (_playerProfile.NitrogenLevel + 1)))
                    {
                        _playerProfile.ApplyCost(cost);
                    }
                    _playerProfile.NitrogenLevel++;

                    if (EventOnBuyUpdateItemSuccess != null)
                    {
                        EventOnBuyUpdateItemSuccess();
                    }
                    #region Flurry Nitrogen Update
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_nitro", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    #endregion
                    Game.Instance.Save();
                }
            }
        }
        else if (ItemData.GetItemType(data) == ItemData.ItemTypes.ShockUpdate)
        {
            int level = _playerProfile.ShockLevel;
            ItemShockUpdate su = (ItemShockUpdate)data;
            if (su.UpdateData.Length > level)
            {

                cost.Currency = StorePriceManager.GetFinalDataById(su.Id, su.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
                cost.HardCurrency = StorePriceManager.GetFinalDataById(su.Id, su.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);

                Cost.CheckResult checkResult = CheckCost(cost);
                if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
                {
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_shock_failed", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
                }
                else
                {
                    GWalletHelper.SubtractSoftCurrency(cost.Currency, "DEBIT_SC", "Bought Shock Update for " + su.Id + " Level " + (_playerProfile.ShockLevel + 1));
                    if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency, "DEBIT_IN_APP_PURCHASE", "Bought Shock Update for " + su.Id + " Level " + (_playerProfile.ShockLevel + 1)))
                    {
                        _playerProfile.ApplyCost(cost);
                    }
                    _playerProfile.ShockLevel++;

                    if (EventOnBuyUpdateItemSuccess != null)
                    {
                        EventOnBuyUpdateItemSuccess();
                    }
                    #region Flurry Shock Update
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_shock", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    #endregion
                    Game.Instance.Save();
                }
            }
        }
        else if (ItemData.GetItemType(data) == ItemData.ItemTypes.OnCarUpdate)
        {
            int level = _playerProfile.OnCarWeaponLevel;
            ItemOnCarWeaponUpdate ocu = (ItemOnCarWeaponUpdate)data;
            if (ocu.UpdateData.Length > level)
            {

                cost.Currency = StorePriceManager.GetFinalDataById(ocu.Id, ocu.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
                cost.HardCurrency = StorePriceManager.GetFinalDataById(ocu.Id, ocu.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);

                Cost.CheckResult checkResult = CheckCost(cost);
                if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
                {
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_oncar_weapon_failed", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
                }
                else
                {
                    GWalletHelper.SubtractSoftCurrency(cost.Currency, "DEBIT_SC", "Bought On Car Weapon Update for " + ocu.Id + " Level " + (_playerProfile.OnCarWeaponLevel + 1));
                    if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency, "DEBIT_IN_APP_PURCHASE", "Bought On Car Weapon Update for " + ocu.Id + " Level " + (_playerProfile.OnCarWeaponLevel + 1)))
                    {
                        _playerProfile.ApplyCost(cost);
                    }
                    _playerProfile.OnCarWeaponLevel++;
                    // The weapon to equip comes from the UpdateData entry at the old level, the
                    // step just paid for. It is resolved by id through Game.Instance.ItemDatabase
                    // and equipped right away.
                    string weaponId = ocu.UpdateData[level].ItemData.Id;
                    ItemData weaponItem = Game.Instance.ItemDatabase[weaponId];
                    _playerProfile.EquipItemWeapon(weaponItem);
                    if (EventOnBuyUpdateItemSuccess != null)
                    {
                        EventOnBuyUpdateItemSuccess();
                    }
                    #region Flurry Update
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_oncar_weapon_since030", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    #endregion
                    Game.Instance.Save();
                }
            }
        }
        else if (ItemData.GetItemType(data) == ItemData.ItemTypes.InCarUpdata)
        {
            int level = _playerProfile.InCarWeaponLevel;
            ItemInCarWeaponUpdate ocu = (ItemInCarWeaponUpdate)data;
            if (ocu.UpdateData.Length > level)
            {

                cost.Currency = StorePriceManager.GetFinalDataById(ocu.Id, ocu.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
                cost.HardCurrency = StorePriceManager.GetFinalDataById(ocu.Id, ocu.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);

                Cost.CheckResult checkResult = CheckCost(cost);
                if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
                {
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_incar_weapon_failed", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
                }
                else
                {
                    GWalletHelper.SubtractSoftCurrency(cost.Currency, "DEBIT_SC", "Bought In Car Weapon Update for " + ocu.Id + " Level " + (_playerProfile.InCarWeaponLevel + 1));
                    if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency, "DEBIT_IN_APP_PURCHASE", "Bought In Car Weapon Update for " + ocu.Id + " Level " + (_playerProfile.InCarWeaponLevel + 1)))
                    {
                        _playerProfile.ApplyCost(cost);
                    }
                    _playerProfile.InCarWeaponLevel++;
                    // As in the on-car branch, the weapon for the level just bought is looked up
                    // by id and equipped.
                    string weaponId = ocu.UpdateData[level].ItemData.Id;
                    ItemData weaponItem = Game.Instance.ItemDatabase[weaponId];
                    _playerProfile.EquipItemWeapon(weaponItem);
                    if (EventOnBuyUpdateItemSuccess != null)
                    {
                        EventOnBuyUpdateItemSuccess();
                    }
                    #region Flurry InCar Weapon Update
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_incar_weapon", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    #endregion
                    Game.Instance.Save();
                }
            }
        }
        else if (ItemData.GetItemType(data) == ItemData.ItemTypes.SCBagUpdate)
        {
            int level = _playerProfile.SCBagLevel;
            ItemSCBagUpdate cu = (ItemSCBagUpdate)data;
            if (cu.UpdateData.Length > level)
            {

                cost.Currency = StorePriceManager.GetFinalDataById(cu.Id, cu.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
                cost.HardCurrency = StorePriceManager.GetFinalDataById(cu.Id, cu.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);

                Cost.CheckResult checkResult = CheckCost(cost);
                if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
                {
                    // Uses the same event names as the SC-bag case in BuyUnlockSkillUpdate, with
                    // the pre-purchase level added.
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_goldbag_failed", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
                }
                else
                {
                GWalletHelper.SubtractSoftCurrency(cost.Currency, "DEBIT_SC", "Bought SC Bag for " + cu.Id + " Level " + (_playerProfile.SCBagLevel + 1));
                if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency, "DEBIT_IN_APP_PURCHASE", "Bought SC Bag for " + cu.Id + " Level " + (_playerProfile.SCBagLevel + 1)))
                {
                    _playerProfile.ApplyCost(cost);
                }
                _playerProfile.SCBagLevel++; 

                if (EventOnBuyUpdateItemSuccess != null)
                {
                    EventOnBuyUpdateItemSuccess();
                }
                #region Flurry SC Update
                FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_goldbag", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                #endregion
                Game.Instance.Save();
                }
            }
        }
        else if (ItemData.GetItemType(data) == ItemData.ItemTypes.RepairKitUpdate)
        {
            int level = _playerProfile.RepairKitLevel;
            ItemRepairKitUpdate rku = (ItemRepairKitUpdate)data;
            if (rku.UpdateData.Length > level)
            {

                cost.Currency = StorePriceManager.GetFinalDataById(rku.Id, rku.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
                cost.HardCurrency = StorePriceManager.GetFinalDataById(rku.Id, rku.UpdateData[level]._id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);

                Cost.CheckResult checkResult = CheckCost(cost);
                if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
                {
                    // The repair-kit branch mirrors the others: the price comes from
                    // UpdateData[RepairKitLevel], and the level rises by one after the charge.
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_repair_failed", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
                }
                else
                {
                    GWalletHelper.SubtractSoftCurrency(cost.Currency, "DEBIT_SC", "Bought Repair Update for " + rku.Id + " Level " + (_playerProfile.RepairKitLevel + 1));
                    if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency, "DEBIT_IN_APP_PURCHASE", "Bought Repair Update for " + rku.Id + " Level " + (_playerProfile.RepairKitLevel + 1)))
                    {
                        _playerProfile.ApplyCost(cost);
                    }
                    _playerProfile.RepairKitLevel++;
                    if (EventOnBuyUpdateItemSuccess != null)
                    {
                        EventOnBuyUpdateItemSuccess();
                    }
                    #region Flurry Item Update
                    FlurryManager.Instance.AddEvent(new FlurryEventUpgradeItem("WH_buy_upgrade_repair", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage, level));
                    #endregion
                    Game.Instance.Save();
                }
            }
        }
    }
    /// <summary>
    /// Prices the bullets a weapon is missing as (AmmoAmount minus bullets held) times BulletPrice,
    /// truncated to int. Example: AmmoAmount 30 with 10 held at BulletPrice 2.5 gives 20 × 2.5 =
    /// 50, while 7 missing at 0.5 gives 3.5 and returns 3. A null weapon costs 0. It is static and
    /// reads bullets through Game.Instance.PlayerProfile.
    /// </summary>
    public static int CalculateFullBulletPrice(WeaponData wd)
    {
        if (wd  != null)
        {
            int bulletLeft = Game.Instance.PlayerProfile.GetWeaponBullet(wd);
            int bulletHave = wd.AmmoAmount - bulletLeft;
            float price = bulletHave * wd.BulletPrice;
            return (int)price;
        }
        return 0;
    }

    /// <summary>
    /// Sums the per-weapon prices. Null entries add 0, but a null array throws in the foreach.
    /// </summary>
    public static int CalculateFullBulletPrice(WeaponData[] wds)
    {
        int price = 0;
        foreach (WeaponData wd in wds)
        {
            price += CalculateFullBulletPrice(wd);
        }
        return price;
    }
    /// <summary>
    /// Starts a store purchase with externalConfirmation false.
    /// </summary>
    public void BuyItem(StoreData storeData)
    {
        BuyItem(storeData, false);
    }
    /// <summary>
    /// Grants a bundled store entry without any price check or charge. It acts only when no
    /// purchase is pending and ignores the call otherwise. The bundle branch of
    /// OnIAPPurchaseSucceeded clears _storeData before announcing each content, so this guard
    /// passes during those announcements.
    /// </summary>
    public void BuyItemWithBundle(StoreData storeData)
    {
        if (_storeData == null)
        {
            _storeData = storeData;
            BuySuccessedWithBundle();
        }
    }
    /// <summary>
    /// Overwrites any pending entry with storeData before dispatch, including one still waiting for
    /// an IAP result.
    /// </summary>
    public void BuyItem(StoreData storeData, bool externalConfirmation)
    {
        _storeData = storeData;
        BuyItemInternal(externalConfirmation);
    }
    /// <summary>
    /// Chooses the payment path. A valid IapCost sends a platform purchase request and leaves
    /// _storeData pending. Otherwise both in-game prices are looked up and checked, and either
    /// BuySuccessed charges and grants or BuyFailed reports the shortfall; both clear the entry.
    /// </summary>
    private void BuyItemInternal(bool externalConfirmation)
    {
        if (_storeData.IapCost.IsValid())
        {
            ProcessRemotePurchase();
        }
        else
        {

            Cost cost = new Cost();
            cost.Currency = StorePriceManager.GetFinalDataById(_storeData.ItemData.Id, _storeData._id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
            cost.HardCurrency = StorePriceManager.GetFinalDataById(_storeData.ItemData.Id, _storeData._id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);

            Cost.CheckResult checkResult = CheckCost(cost);
            if ((checkResult & Cost.CheckResult.FailedCurrency) != 0)
            {

                BuyFailed(BuyHelper.BuyResult.FailedCostCurrency);
            }
            else
            {
                BuySuccessed();
            }
        }
    }

    /// <summary>
    /// Sends the lowercased IAP id to AInAppPurchase. The second argument is "subscription" when
    /// the item's _id contains "VIP", and an empty string otherwise. Nothing is granted here;
    /// crediting happens in OnIAPPurchaseSucceeded.
    /// </summary>
    private void ProcessRemotePurchase()
    {
		 
		AInAppPurchase.RequestPurchase(_storeData.IapCost.IapId.ToLower(), (_storeData.ItemData._id.Contains("VIP")? "subscription":string.Empty));
		return;
		
    }

    /// <summary>
    /// A second route to buy the pending entry, through RemotePurchase and with IapId as stored
    /// rather than lowercased. It needs RemotePurchase to be available and _storeData to be set, so
    /// BuyItem must have run first; otherwise nothing happens.
    /// </summary>
    public void IAPBuyProduct()
    {
        if (RemotePurchase.Instance.IsAvailable() && _storeData != null)
        {
            Debug.Log("IAPBuyProduct");
            RemotePurchase.Instance.BuyProduct(_storeData.IapCost.IapId);

            if (FlurryManager.Instance)
            {
                FlurryManager.Instance.OnBuyIAP();
            }
        }
    }

    /// <summary>
    /// Maps a PlayHaven purchase's productIdentifier to a store entry and starts the normal BuyItem
    /// flow with it.
    /// </summary>
    private void PurchasePresentedTriggerHandler(int requestId, PlayHaven.Purchase purchase)
    {
        // If the purchase has already been initiated, ignore.
        if (_storeData != null) return;

        // The game is in an unknown state, therefore we should ignore this purchase request.
        if (null == Game.Instance) return;

        // The store is unavailable.
        if (Game.Instance.StoreDatabase == null) return;

         // Let's find the corresponding store data for the product.
         StoreDatabase sd = Game.Instance.StoreDatabase;
         // Candidates are only entries visible on the store with type Iap, in ascending Order.
         var sortedIAPItems =
        from i in sd
        where i.VisibleOnStore && StoreData.StoreDataType.Iap == i._type
        orderby i.Order
        select i;
         foreach (StoreData i in sortedIAPItems)
         {
             // The loop does not stop on a match, so if several entries share the product id, the
             // one with the highest Order wins. This comparison is case-sensitive, unlike the ones
             // in OnIAPPurchaseSucceeded.
             if (i._type == StoreData.StoreDataType.Iap && i.IapCost.IapId == purchase.productIdentifier)
             {
                 _storeData = i;
             }
         }
        // Now we begin the purchase flow.
        if (_storeData != null)
        {
            BuyItem(_storeData);
        }
    }

    /// <summary>
    /// Credits a completed IAP identified by product id. It first settles which store entry id
    /// refers to, then grants by item type: a car goes into the inventory, a bundle is announced
    /// item by item, and anything else is treated as a currency pack. Each branch grants only if
    /// the entry's IapId equals id ignoring case, and then clears _storeData.
    /// </summary>
    public void OnIAPPurchaseSucceeded(string id)
    {
        // With no pending entry, it searches the visible IAP entries for a case-insensitive id
        // match; as in the trigger handler, the last match in Order wins.
        if (_storeData == null && null != Game.Instance)
        {
            StoreDatabase sd = Game.Instance.StoreDatabase;
            var sortedIAPItems =
            from i in sd
            where i.VisibleOnStore && StoreData.StoreDataType.Iap == i._type
            orderby i.Order
            select i;
            foreach (StoreData i in sortedIAPItems)
            {
                if (i._type == StoreData.StoreDataType.Iap && i.IapCost.IapId.ToLower().Equals(id.ToLower()))
                {
                    _storeData = i;
                }
            }
        }
        // A pending entry for another product, compared case-sensitively, is replaced by the
        // matching one. If nothing matches, the old entry stays, and the case-insensitive checks
        // below then skip granting and leave it pending.
        if (_storeData != null && _storeData.IapCost.IapId != id && null != Game.Instance)
        {
            StoreDatabase sd = Game.Instance.StoreDatabase;
            var sortedIAPItems =
            from i in sd
            where i.VisibleOnStore && StoreData.StoreDataType.Iap == i._type
            orderby i.Order
            select i;
            foreach (StoreData i in sortedIAPItems)
            {
                if (i._type == StoreData.StoreDataType.Iap && i.IapCost.IapId.ToLower().Equals(id.ToLower()))
                {
                    _storeData = i;
                }
            }
        }
        // A product the store does not sell cannot be credited.
        if (_storeData == null)
        {
            return;
        }
        if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Car)
        {
            if (_storeData.IapCost.IapId.ToLower().Equals(id.ToLower()))
            {
                // The completion popup is skipped for one build type reported by AJavaTools; the
                // grant, event and save happen either way.
                string Build = AJavaTools.GetBuildType();
                if (PopupManager.Instance != null && Build != "amazon")
                {
                    PopupManager.Instance.ShowSingleButtonPopup(LocaleManager.Instance.GetString("STR_IAP_TITLE"), LocaleManager.Instance.GetString("STR_IAP_COMPLETE"), PopupManager.PopupType.Medium, LocaleManager.Instance.GetString("STR_IAP_OK"), "CloseAllWindows", WindowManager.Instance);
                }
                _playerProfile.PlayerInventory.AddItem(_storeData.ItemData);

                if (EventOnBuyStoreDataSuccess != null)
                {
                    EventOnBuyStoreDataSuccess(_storeData);
                }

                #region Buy Complish
                // The car's item id is logged together with the product id as an extra parameter.
                FlurryEventBuy fe = new FlurryEventBuy("WH_buy_car",new ItemType(_storeData.ItemData.Id));
                ItemType it = new ItemType(id);
                fe.AddParameter(it.GetKeyString(),it.GetValueString());
                FlurryManager.Instance.AddEvent(fe);
                #endregion
                Game.Instance.Save();
                _storeData = null;
            }
        }
        else if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.IapBundle)
        {
            if (_storeData.IapCost.IapId.ToLower().Equals(id.ToLower()))
            {
                // The bundle entry is kept in _storeDataWithIapBundle and _storeData is cleared
                // before the three announcements. A handler that calls BuyItemWithBundle therefore
                // passes its null guard, and each content is granted and cleared in turn. Each
                // content's store entry is looked up on its bundled item by the bundle's ItemId.
                _storeDataWithIapBundle = _storeData;
                ItemIapBundle iapItem = (ItemIapBundle)_storeDataWithIapBundle.ItemData;
                _storeData = null;
                EventOnBuyStoreDataWithBundle(iapItem._bundleInfo0._item.GetStoreDataById(iapItem._bundleInfo0.ItemId));
                EventOnBuyStoreDataWithBundle(iapItem._bundleInfo1._item.GetStoreDataById(iapItem._bundleInfo1.ItemId));
                EventOnBuyStoreDataWithBundle(iapItem._bundleInfo2._item.GetStoreDataById(iapItem._bundleInfo2.ItemId));

                string Build = AJavaTools.GetBuildType();
                if (PopupManager.Instance != null && Build != "amazon")
                {
                    PopupManager.Instance.ShowSingleButtonPopup(LocaleManager.Instance.GetString("STR_IAP_TITLE"), LocaleManager.Instance.GetString("STR_IAP_COMPLETE"), PopupManager.PopupType.Medium, LocaleManager.Instance.GetString("STR_IAP_OK"), "CloseAllWindows", WindowManager.Instance);
                }

                #region Buy Complish
                FlurryEventWithTotalMileSection fe = new FlurryEventWithTotalMileSection("WH_buy_promotion_bundle", Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage);
                ItemType itemType = new ItemType(id);
                fe.AddParameter(itemType.GetKeyString(), itemType.GetValueString());
                FlurryManager.Instance.AddEvent(fe);
                #endregion
                Game.Instance.Save();
                _storeData = null;
                _storeDataWithIapBundle = null;
            }
        }
        else
        {
            if (_storeData.IapCost.IapId.ToLower().Equals(id.ToLower()))
            {
                // For currency packs, scValue is read from the GCValue column and gcValue from
                // GPValue. Soft currency is always added to the profile, and also reported to
                // GWalletHelper when positive. Hard currency reaches the local profile only when
                // GWalletHelper.AddCurrency returns false. Example: a pack with values 500 and 0
                // adds 500 soft currency and raises ResultGold by 500.
                int scValue = StorePriceManager.GetFinalDataById(_storeData.ItemData.Id, _storeData.Id, (int)StorePriceManager.PriceIndexMapping.GCValue);
                int gcValue = StorePriceManager.GetFinalDataById(_storeData.ItemData.Id, _storeData.Id, (int)StorePriceManager.PriceIndexMapping.GPValue);
                _playerProfile.AddCurrency(scValue);
                if (scValue > 0)
                {
                    GWalletHelper.AddSoftCurrency(scValue, "CREDIT_SC", id.ToLower());
                }
                if (!GWalletHelper.AddCurrency(gcValue, "CREDIT_GC_PURCHASE", id.ToLower()))
                {
                    _playerProfile.AddHardCurrency(gcValue);
                }

                _playerProfile.PlayerAchievement.ResultGold += scValue;

                if (EventOnBuyStoreDataSuccess != null)
                {
                    EventOnBuyStoreDataSuccess(_storeData);
                }
                string Build = AJavaTools.GetBuildType();
                if (PopupManager.Instance != null && Build != "amazon")
                {
                    PopupManager.Instance.ShowSingleButtonPopup(LocaleManager.Instance.GetString("STR_IAP_TITLE"), LocaleManager.Instance.GetString("STR_IAP_COMPLETE"), PopupManager.PopupType.Medium, LocaleManager.Instance.GetString("STR_IAP_OK"), "CloseAllWindows", WindowManager.Instance);
                }
                Game.Instance.Save();
                _storeData = null;
            }
        }
    }
    
    /// <summary>
    /// Charges and grants the pending entry after its price check has passed; the balance is not
    /// checked again. It acts only for entries without a valid IapCost; for an IAP entry it does
    /// nothing and _storeData stays set. The item is added, analytics are sent,
    /// EventOnBuyStoreDataSuccess fires, the profile is saved, and the entry is cleared.
    /// </summary>
    public void BuySuccessed()
    {
        if (!_storeData.IapCost.IsValid())
        {
            Cost cost = new Cost();

            cost.Currency = StorePriceManager.GetFinalDataById(_storeData.ItemData.Id, _storeData._id, (int)StorePriceManager.PriceIndexMapping.GCPrice);
            cost.HardCurrency = StorePriceManager.GetFinalDataById(_storeData.ItemData.Id, _storeData._id, (int)StorePriceManager.PriceIndexMapping.IAPPrice);
            GWalletHelper.SubtractSoftCurrency(cost.Currency, "DEBIT_SC", "Bought " + _storeData.ItemData.Id);
            if (!GWalletHelper.SubtractCurrency((int)cost.HardCurrency, "DEBIT_IN_APP_PURCHASE", "Bought " + _storeData.ItemData.Id))
            {
                _playerProfile.ApplyCost(cost);
            }
            if (_storeData.ItemData != null)
            {
                // Consumables are added GiveNumber at a time. Other items are added once, and
                // weapons also receive AmmoAmount bullets.
                if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Consumption)
                {
                    FlurryManager.Instance.AddEvent(new FlurryEventConsumables(_storeData.ItemData.Id, _storeData.Id, Game.Instance.PlayerProfile.PlayerAchievement.TotalMileage));
                    _playerProfile.PlayerInventory.AddItem(_storeData.ItemData, _storeData.GiveNumber);
                }
                else
                {
                    _playerProfile.PlayerInventory.AddItem(_storeData.ItemData);

                    if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Weapon)
                    {
                        _playerProfile.AddWeaponBullet(_storeData.ItemData, ((WeaponData)_storeData.ItemData).AmmoAmount);
                    }   
                }
            }
            if (_storeData.ItemData != null)
            {
                // Nitrogen, shock and weapon purchases send no further analytics; only cars log a
                // buy event here.
                if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Nitrogen
                    || ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Shock
                    || ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Weapon)
                {

                }
                else if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Car)
                {
                    FlurryManager.Instance.AddEvent(new FlurryEventBuy("WH_buy_car", new ItemType(_storeData.ItemData.Id)));
                }
            }
            if (EventOnBuyStoreDataSuccess != null)
            {
                EventOnBuyStoreDataSuccess(_storeData);
            }
            Game.Instance.Save();
            _storeData = null;
        }
    }
    /// <summary>
    /// Grants the pending bundle content for free, by item type. Consumables are added by
    /// GiveNumber, and currency items follow the IAP currency-pack credit rules but are logged
    /// under the entry's _id. Anything else becomes one inventory item, with AmmoAmount bullets for
    /// weapons. It expects _storeData to be set, as BuyItemWithBundle ensures. Unlike BuySuccessed,
    /// there is no IapCost test, and it raises EventOnBuyStoreDataSuccessWithBundle instead.
    /// </summary>
    public void BuySuccessedWithBundle()
    {
        if (_storeData.ItemData != null)
        {
            if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Consumption)
            {
                _playerProfile.PlayerInventory.AddItem(_storeData.ItemData, _storeData.GiveNumber);
            }
            else if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Currency)
            {
                int scValue = StorePriceManager.GetFinalDataById(_storeData.ItemData.Id, _storeData._id, (int)StorePriceManager.PriceIndexMapping.GCValue);
                int gcValue = StorePriceManager.GetFinalDataById(_storeData.ItemData.Id, _storeData._id, (int)StorePriceManager.PriceIndexMapping.GPValue);
                _playerProfile.AddCurrency(scValue);
                if (scValue > 0)
                {
                    GWalletHelper.AddSoftCurrency(scValue, "CREDIT_SC", _storeData._id);
                }
                if (!GWalletHelper.AddCurrency(gcValue, "CREDIT_GC_PURCHASE", _storeData._id))
                {
                    _playerProfile.AddHardCurrency(gcValue);
                }
                _playerProfile.PlayerAchievement.ResultGold += scValue;
            }
            else
            {
                _playerProfile.PlayerInventory.AddItem(_storeData.ItemData);

                if (ItemData.GetItemType(_storeData.ItemData) == ItemData.ItemTypes.Weapon)
                {
                    _playerProfile.AddWeaponBullet(_storeData.ItemData, ((WeaponData)_storeData.ItemData).AmmoAmount);
                }
            }
        }
        if (EventOnBuyStoreDataSuccessWithBundle != null)
        {
            EventOnBuyStoreDataSuccessWithBundle(_storeData);
        }
        Game.Instance.Save();
        _storeData = null;
    }

    /// <summary>
    /// Reports a failed purchase and clears _storeData in every case, including calls from
    /// BuyBullet, BuyUnlockSkillUpdate and BuySkillUpdate.
    /// </summary>
    public void BuyFailed(BuyResult result)
    {
        if (_storeData != null)
        {
            // Out-of-currency analytics are sent only for pending non-IAP entries; IAP failures
            // are shown only through the popups below.
            if (_storeData._type != StoreData.StoreDataType.Iap)
            {
                FlurryManager.Instance.AddEvent(new FlurryEventBuy("WH_buy_out_of_currency", new ItemType(_storeData.ItemData.Id)));
            }
        }
        if (result == BuyResult.FailedIAP)
        {
            string Build = AJavaTools.GetBuildType();
            if (PopupManager.Instance != null && Build != "amazon")
            {
                PopupManager.Instance.ShowSingleButtonPopup(LocaleManager.Instance.GetString("STR_IAP_TITLE"), LocaleManager.Instance.GetString("STR_IAP_FAILED"), PopupManager.PopupType.Medium, LocaleManager.Instance.GetString("STR_IAP_OK"), "CloseAllWindows", WindowManager.Instance);
            }
        }
        if (result == BuyResult.FailedIAPTimeout)
        {
            string Build = AJavaTools.GetBuildType();
            if (PopupManager.Instance != null && Build != "amazon")
            {
                PopupManager.Instance.ShowSingleButtonPopup(LocaleManager.Instance.GetString("STR_IAP_TITLE"), LocaleManager.Instance.GetString("STR_IAP_TIMEOUT"), PopupManager.PopupType.Medium, LocaleManager.Instance.GetString("STR_IAP_OK"), "CloseAllWindows", WindowManager.Instance);
            }
        }
        // The no-money popup needs StoreController to exist. Its callback name differs between the
        // main menu and other game states, and the cancel label is passed before the OK label.
        if (result == BuyResult.FailedCostCurrency && StoreController.Instance != null)
        {
            string WindowID = string.Empty;
            string content = LocaleManager.Instance.GetString("STR_USUAL_POP_UP_NOGOLD");
            string okBadge = LocaleManager.Instance.GetString("STR_OK");
            string cancelBadge = LocaleManager.Instance.GetString("STR_RATE_BUTTON2");
            if (Game.Instance.gameState == Game.GameState.GS_MainMenu)
            {
                if (PopupManager.Instance != null)
                    PopupManager.Instance.ShowTwoButtonPopup(WindowID,
                    content,
                    PopupManager.PopupType.Medium,
                    cancelBadge, okBadge,
                    "EventStorePopUp",
                    StoreController.Instance);
            }
            else if (PopupManager.Instance != null)
            {
                PopupManager.Instance.ShowTwoButtonPopup(WindowID,
                content,
                PopupManager.PopupType.Medium,
                cancelBadge, okBadge,
                "EventStorePopupInRecommend",
                StoreController.Instance);
            }
        }
        _storeData = null;
    }
    #endregion

    #region The code used for the requirement
    /// <summary>
    /// Uses the same flag pattern as CheckCost: FailedMinimumStar is ORed in when the profile has
    /// fewer stars than required, and an equal count passes.
    /// </summary>
    public Requirements.CheckResult CheckRequirements(Requirements req)
    {
        Requirements.CheckResult result = Requirements.CheckResult.Success;
        if (req.NumberOfStar > _playerProfile.CurrentStar)
        {
            result |= Requirements.CheckResult.FailedMinimumStar;
        }
       
        return result;
    }

    #endregion

}
