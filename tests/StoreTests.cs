/*
 * Drives the store screen through text commands passed to Do, then checks the player profile, the
 * inventory and the labels drawn next to store buttons. Most tests begin with Open, which starts
 * at the main menu, waits, taps the store button and asserts that the store opened. They then
 * change the profile reached through P directly, such as currency or star count, before tapping
 * buy, unlock, refill, carousel or filter buttons by object name. Most tests end by asserting
 * Engine.ErrorCount is zero. One test resets the engine and starts a game to see that a bought
 * level is still there.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Re-read from Game.Instance on every access, so after Engine.Reset it reaches the profile of
    /// the new session.
    /// </summary>
    static PlayerProfile P => Game.Instance.PlayerProfile;

    static ItemData Item(string id) => Game.Instance.ItemDatabase[id];

    static string Text(string name) => GameObject.Find(name).GetComponent<SpriteText>().Text;

    /// <summary>
    /// Goes from the named button up to its parent and reads a SpriteText in a sibling branch, so
    /// the label sits beside the button rather than inside it; the child name may be a
    /// slash-separated path, as in the refill test.
    /// </summary>
    static string Under(string button, string child) => GameObject.Find(button).transform.parent.Find(child).GetComponent<SpriteText>().Text;

    /// <summary>
    /// The nine-second wait lets the main menu finish its intro before the tap, since the menu
    /// ignores presses during the intro (see UiTests); the assertion stops the test here if the tap
    /// was lost.
    /// </summary>
    static StoreController Open()
    {
        StartAtMainMenu();
        Do("wait 9");
        Do("tap StoreBtn");
        Assert.True(StoreController.Instance.IsStoreOpen());
        return StoreController.Instance;
    }

    [Fact]
    public void OpensFromMainMenuAndBuysPowerUpWithCurrency()
    {
        Open();
        Do("tap BtnPowerUp");
        Do("tap BtnBuy_NitrogenUpdate");
        // One nitrogen level leaves 50 currency; the nitrogen price of 100 in the next test puts
        // the starting amount at 150.
        Assert.Equal(1, P.NitrogenLevel);
        Assert.Equal(50, P.CurrentCurrency);
        Assert.Equal("Lv 1 / 4", Under("BtnBuy_NitrogenUpdate", "SkillLevel"));
        Assert.Equal("$ 300", Under("BtnBuy_NitrogenUpdate", "SkillPrice"));
        // Adding 800 and buying the five-pack brings currency back to 50, so the five-pack costs
        // exactly 800.
        P.AddCurrency(800);
        Do("tap BtnBuy_item_buffer_sc_3x_5");
        Assert.Equal(5, P.PlayerInventory.GetItemAmount(Item("item_buffer_sc_3x")));
        Assert.Equal(50, P.CurrentCurrency);
        // Read beside the single-item button after buying the five-pack, so this label shows the
        // inventory count of the item, not the size of a pack.
        Assert.Equal("x 5", Under("BtnBuy_item_buffer_sc_3x_1", "SkillLevel"));
        Assert.Equal(0, Engine.ErrorCount);
        Engine.Reset();
        StartGame();
        Assert.Equal(1, P.NitrogenLevel);
    }

    [Fact]
    public void TooLittleCurrencyOffersTheBank()
    {
        StoreController store = Open();
        P.SetCurrency(0);
        Do("tap BtnPowerUp");
        Do("tap BtnBuy_NitrogenUpdate");
        Assert.Equal(0, P.NitrogenLevel);
        Do("tap PopupBtn2");
        Assert.True(store.ShowingIap);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void EachUpgradeRaisesItsLevelAtItsPrice()
    {
        Open();
        // 10000 covers all six upgrades; star count 5 clears the star requirement that gates the
        // bag unlock (checked at 3 in RequirementsFollowStarCount).
        P.SetCurrency(10000);
        P.CurrentStar = 5;
        Do("tap BtnPowerUp");
        // Each entry pairs an upgrade id with its total expected cost and a reader for its level;
        // the two upgrades that must be unlocked first are priced as unlock cost plus first-level
        // cost, for example 1000 + 300 for the bag.
        var ups = new (string id, int price, Func<int> level)[]
        {
            ("OnCarWeaponUpdate", 500, () => P.OnCarWeaponLevel),
            ("InCarWeaponUpdate", 600, () => P.InCarWeaponLevel),
            ("NitrogenUpdate", 100, () => P.NitrogenLevel),
            ("ShockUpdate", 150, () => P.ShockLevel),
            ("SCBagUpdate", 1000 + 300, () => P.SCBagLevel),
            ("RepairKitUpdate", 1500 + 400, () => P.RepairKitLevel),
        };
        foreach (var u in ups)
        {
            int before = P.CurrentCurrency;
            // Only totals above 1000 go through unlock and confirm, which is how the table marks
            // the two unlockable upgrades; the unlock has to come before the buy tap.
            if (u.price > 1000)
            {
                Do("tap BtnUnlock_" + u.id);
                Do("tap BtnUnlockConfirm");
            }
            Do("tap BtnBuy_" + u.id);
            Assert.Equal(1, u.level());
            // Currency is sampled per upgrade, so each deduction is checked on its own, e.g.
            // nitrogen takes exactly 100.
            Assert.Equal(before - u.price, P.CurrentCurrency);
        }
        // The weapon upgrades leave weapon02 and InCarWeapon_2 equipped in that order, each held
        // once, and the weapons page then labels weapon02 as equipped.
        Assert.Equal(new[] { "weapon02", "InCarWeapon_2" }, P.GetEquippedWeapon().Select(w => w.Id));
        Assert.All(P.GetEquippedWeapon(), w => Assert.Equal(1, P.PlayerInventory.GetItemAmount(w)));
        Do("tap BtnBackGarage");
        Do("tap BtnWeapons");
        Assert.Equal("Equipped", Under("BtnEquip_weapon02", "WeaponState"));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void RefillAllChargesTheMissingBullets()
    {
        Open();
        WeaponData gun = (WeaponData)Item("weapon01"), shotgun = (WeaponData)Item("InCarWeapon_1");
        P.SetCurrency(1000);
        P.SetWeaponBullet(gun, 150);
        P.SetWeaponBullet(shotgun, 0);
        // The gun is short 50 rounds and costs 25 to fill; the refill-all price of 125 covers both
        // weapons, leaving 100 for the empty shotgun, and 1000 - 125 gives the 875 checked after
        // the tap.
        Assert.Equal(25, BuyHelper.CalculateFullBulletPrice(gun));
        Do("tap BtnWeapons");
        Do("tap BtnEquip_weapon01");
        Assert.Equal("125", Text("RefillAllPrice"));
        Do("tap BtnRefillAll");
        Assert.Equal(875, P.CurrentCurrency);
        Assert.Equal(200, P.GetWeaponBullet(gun));
        Assert.Equal(20, P.GetWeaponBullet(shotgun));
        Assert.Equal("200 / 200", Under("BtnEquip_weapon01", "WeaponInfoPrefab(Clone)/WeaponAmmo"));
        // After two steps down and half a second of animation, only weapon02's detail button
        // accepts input, and the deck's first child has grown from zero scale.
        Do("tap BtnCloseSwitch");
        Do("tap BtnIndicatorDown");
        Do("tap BtnIndicatorDown");
        Do("wait 0.5");
        Assert.True(GameObject.Find("BtnDetail_weapon02").GetComponent<UIButton>().controlIsEnabled);
        Assert.False(GameObject.Find("BtnDetail_weapon01").GetComponent<UIButton>().controlIsEnabled);
        Assert.NotEqual(Vector3.zero, GameObject.Find("WeaponDeck").transform.GetChild(0).localScale);
        Assert.Equal(0, Engine.ErrorCount);
        // Leaving and reopening the weapons page, then swiping down, gives weapon01's detail
        // button input again.
        Do("swipe up");
        Do("tap BtnBackGarage");
        Do("tap BtnWeapons");
        Do("swipe down");
        Do("wait 1");
        Assert.True(GameObject.Find("BtnDetail_weapon01").GetComponent<UIButton>().controlIsEnabled);
    }

    [Fact]
    public void RequirementsFollowStarCount()
    {
        StoreController store = Open();
        // The first store entry of the bag upgrade holds its requirements: 2 stars give
        // FailedMinimumStar and 3 give Success.
        Requirements req = Item("SCBagUpdate")._storeData[0].Requirements;
        P.CurrentStar = 2;
        Assert.Equal(Requirements.CheckResult.FailedMinimumStar, store.BuyHelper.CheckRequirements(req));
        Do("tap BtnPowerUp");
        // Program.Command is expected to return false for the unlock tap while the star
        // requirement fails.
        Assert.False(Program.Command("tap BtnUnlock_SCBagUpdate"));
        P.CurrentStar = 3;
        Assert.Equal(Requirements.CheckResult.Success, store.BuyHelper.CheckRequirements(req));
        // Called after the star change so the buttons are re-evaluated before the unlock tap opens
        // the unlock panel.
        store.UpdateAllSkillItemState();
        Do("tap BtnUnlock_SCBagUpdate");
        Assert.True(store._unlockPanelController.IsMenuOpen);
    }

    [Fact]
    public void CancelledIapFreesTheHelper()
    {
        StoreController store = Open();
        Do("tap BtnMoreGold");
        // SimulateTap is called on the IAP button directly; CheckIapState is false while the
        // purchase is pending and true two frames later, and currency stays at its starting 150.
        GameObject.Find("BtnBuyIap_iap_sc_small").GetComponent<UIButton>().SimulateTap();
        Assert.False(store.CheckIapState());
        Engine.RunFrames(2);
        Assert.True(store.CheckIapState());
        Assert.Equal(150, P.CurrentCurrency);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void PurchasedCallbackCreditsThePack()
    {
        StartAtMainMenu();
        // Each simulated purchase is one '|'-separated string; the hard-currency pack credits 50
        // at once and the product the store does not sell adds nothing.
        AInAppPurchase.SimulatePurchase("t5a|PURCHASED|hc_pack_small|inapp|hc_pack_small");
        AInAppPurchase.SimulatePurchase("t5b|PURCHASED|sc_pack_small|inapp|sc_pack_small");
        AInAppPurchase.SimulatePurchase("t5c|PURCHASED|pack_not_sold|inapp|pack_not_sold");
        Assert.Equal(50, P.CurrentHardCurrency);
        Engine.Frame();
        // The points message adds 5 hard currency; after one more frame the save file on disk
        // holds 55. Soft currency of 5150 is the starting 150 plus the soft pack.
        Game.Instance.SendMessage("onTapjoyPointsReceived", "5");
        Engine.Frame();
        Assert.Equal(55, (int)((SaveObject)SaveDocument.Load(Game.SaveFilePath).Root["PlayerProfile"])["HardCurrency"]);
        Assert.Equal(5150, P.CurrentCurrency);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void CarouselEquipsOnlyOwnedCars()
    {
        Open();
        // One step down shows the first car, which is also the equipped one; car02 is equipped by
        // the swipe only after it has been added to the inventory.
        Do("tap BtnIndicatorDown");
        Assert.Equal("Dune Crusher", Text("CarName"));
        Assert.Equal("car01", P.GetEquippedVehicle().Id);
        Do("wait 0.5");
        Assert.NotEqual(Vector3.zero, GameObject.Find("CarList").transform.GetChild(0).localScale);
        Do("tap BtnIndicatorUp");
        P.PlayerInventory.AddItem(Item("car02"));
        Do("wait 0.5");
        Do("swipe left");
        Assert.Equal("car02", P.GetEquippedVehicle().Id);
    }

    [Fact]
    public void FilterReassignsCategoriesToEntries()
    {
        StoreController store = Open();
        Do("tap BtnFilter");
        Do("wait 0.5");
        // Tapping the bank filter closes the filter list, disables the background collider, opens
        // the IAP page and titles it Bank.
        GameObject.Find("Filter_bank").GetComponent<UIButton>().SimulateTap();
        Assert.False(store._filterController.ShowFilter());
        Do("wait 0.5");
        Assert.False(GameObject.Find("BtnFilterBg").transform.collider.enabled);
        Assert.True(store.ShowingIap);
        Assert.Equal("Bank", Text("FilterCurrentName"));
        // The remaining handles are given the other three categories in the order weapon, powerup,
        // garage, with the chosen bank category left out; choosing garage then returns to the
        // normal store page.
        var ids = store._filterController._filterAnchor.GetComponentsInChildren<StoreFilterHandle>(true)
            .Select(h => ((StoreCategoryData)h.FilterButton.Data).CategoryId);
        Assert.Equal(new[] { "weapon", "powerup", "garage" }, ids);
        Do("wait 0.5");
        Do("tap BtnFilter");
        Do("wait 0.5");
        Do("tap Filter_garage");
        Assert.True(store.Showing);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
