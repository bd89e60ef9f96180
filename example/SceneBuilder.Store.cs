/*
 * Builds the store screen under the scene root and fills in every reference StoreController and
 * its page controllers use. BuildStoreScene makes the Store object, an inactive prefab holder and
 * the sounds, then hands the panel's transform and the holder's transform to one builder per page.
 * Each builder puts the page's live objects under the panel and its card prefabs under the holder,
 * then returns the page controller for the store to keep. The garage and bank builders also take
 * the store, because some store fields are made on those pages. The two carousel card prefabs get
 * their transitions from StoreCarouselTransitions, which builds each one with StoreSlide.
 */
using UnityEngine;

public static partial class SceneBuilder
{
    // The store: "Store" (StoreController, always active) holds "StorePanel" (Gesture) with the
    // header (close button, currencies, category filter), the four pages and the unlock panel.
    // Everything is built active so that every component wakes; StoreController.Init hides the
    // panel once the pages are filled. The card prefabs sit under "StorePrefabs", an inactive
    // holder, so they never run but their copies do.
    static partial void BuildStoreScene(GameObject root)
    {
        // Everything in the store, including the prefab holder and the sounds, sits under this one
        // object, so destroying it takes the whole store with it.
        GameObject storeObject = NewObject("Store", root.transform);
        StoreController store = storeObject.AddComponent<StoreController>();
        Transform s = storeObject.transform;

        GameObject prefabs = NewObject("StorePrefabs", s);
        // The holder is switched off right after it is made and before any builder adds a card
        // under it, so no card component below it ever wakes.
        prefabs.SetActive(false);
        Transform p = prefabs.transform;

        // The sound players are direct children of Store rather than of StorePanel, so hiding the
        // panel does not touch them.
        store.BtnTapSfx = NewSfx("StoreTapSfx", s, 0.2f, 50);
        store.ItemSlideSfx = NewSfx("StoreSlideSfx", s, 0.3f, 50);
        // Two update sounds in an array, made with the same settings and differing only in name.
        store.ItemUpdateSfx = new SfxPlayer[]
        {
            NewSfx("StoreUpdateSfx1", s, 0.5f, 50),
            NewSfx("StoreUpdateSfx2", s, 0.5f, 50)
        };

        GameObject panel = NewObject("StorePanel", s);
        panel.AddComponent<Gesture>();
        // This is the panel that StoreController.Init hides once the pages are filled; the header
        // and all four pages are its children.
        store._storePanel = panel;
        Transform sp = panel.transform;

        GameObject header = NewObject("StoreHeader", sp);
        store._storeHeader = header;
        store._btnClose = NewLabelButton("BtnCloseStore", header.transform, "Close");
        // Both currency texts start empty.
        store._currencyText = NewText("StoreCurrency", header.transform, "");
        store._hardCurrencyText = NewText("StoreHardCurrency", header.transform, "");
        // The filter builder gets the header for its live parts and the prefab holder for its
        // drop-down entry prefab.
        store._filterController = BuildStoreFilter(header.transform, p);

        // The pages are built in this order, each as a direct child of StorePanel; only the garage
        // and bank builders receive the store.
        store._equipmentCarController = BuildGaragePage(sp, p, store);
        store._equipmentWeaponController = BuildWeaponPage(sp, p);
        store._equipmentSkillController = BuildSkillPage(sp, p);
        store._iapBankController = BuildBankPage(sp, p, store);
        // The unlock panel has no prefabs, so it gets only the panel's transform.
        store._unlockPanelController = BuildUnlockPanel(sp);
    }

    /// <summary>
    /// Builds the category filter in the header and returns its controller, which the caller stores
    /// as store._filterController.
    /// </summary>
    static FilterController BuildStoreFilter(Transform header, Transform prefabs)
    {
        GameObject filterObject = NewObject("StoreFilter", header);
        FilterController filter = filterObject.AddComponent<FilterController>();
        Transform f = filterObject.transform;

        filter._featureButton = NewLabelButton("BtnFilter", f, "Categories");
        filter._currentFilterName = NewText("FilterCurrentName", f, "");
        filter._filterAnchor = NewObject("FilterAnchor", f);
        // Placed at (0, -40, -1) relative to the filter; 40 is also the height given to each entry
        // button below.
        filter._filterAnchor.transform.localPosition = new Vector3(0f, -40f, -1f);
        filter._filterBg = NewSprite<SimpleSprite>("FilterShade", f).gameObject;
        filter._filterBgButton = NewButton<UIButton>("BtnFilterBg", f, null, null);
        filter._filterBgButton.gameObject.AddComponent<Collider>();

        // One drop-down entry: its panel slides (the filter sets slots 0 and 2), its button is
        // 40 high, and it deactivates when dismissed.
        GameObject entry = NewObject("FilterEntryPrefab", prefabs);
        StoreFilterHandle handle = entry.AddComponent<StoreFilterHandle>();
        handle.Panel = entry.AddComponent<UIPanel>();
        handle.Panel.deactivateAllOnDismiss = true;
        // Only slots 0 and 2 receive an array here, each holding one default AnimParams; slots 1
        // and 3 stay as UIPanel makes them.
        handle.Panel.transitions.list[0].animParams = new AnimParams[] { new AnimParams() };
        handle.Panel.transitions.list[2].animParams = new AnimParams[] { new AnimParams() };
        // The entry's button sits on the same object as its panel, so dismissing the panel also
        // turns off the button.
        handle.FilterButton = entry.AddComponent<UIButton>();
        handle.FilterButton.height = 40f;
        handle._categoryName = NewText("FilterEntryName", entry.transform, "");
        // Because the entry sits under the inactive holder, only its copies take part in the
        // drop-down.
        filter._filterPrefab = entry;
        return filter;
    }

    /// <summary>
    /// Builds the garage page, its car card and vehicle info prefabs, and also makes the Weapons
    /// button that StoreController keeps.
    /// </summary>
    static EquipmentCarController BuildGaragePage(Transform panel, Transform prefabs, StoreController store)
    {
        GameObject page = NewObject("PageGarage", panel);
        EquipmentCarController garage = page.AddComponent<EquipmentCarController>();
        Transform g = page.transform;

        garage._listTransform = NewObject("CarList", g).transform;
        // CarList gets a UIPanelManager, just as WeaponDeck does on the weapon page.
        garage._listTransform.gameObject.AddComponent<UIPanelManager>();

        garage._btnPowerUp = NewLabelButton("BtnPowerUp", g, "Power-ups");
        garage._btnMoreGold = NewLabelButton("BtnMoreGold", g, "More gold");
        // Made on the garage page but stored on StoreController rather than on the garage
        // controller.
        store._btnWeapons = NewLabelButton("BtnWeapons", g, "Weapons");
        // The badge is a child of the power-up button and its number a child of the badge, so both
        // move with the button.
        garage._vailidPowerCircle = NewSprite<SimpleSprite>("PowerUpBadge", garage._btnPowerUp.transform);
        garage._validPowerUpItemNumber = NewText("PowerUpBadgeNumber", garage._vailidPowerCircle.transform, "");

        // Each direction has a pair: an active button and a disabled sprite. Only their
        // GameObjects are kept, so the controller can switch each one on or off.
        garage._switchCarIndicatorUpActive = NewLabelButton("BtnIndicatorUp", g, "Up").gameObject;
        garage._switchCarIndicatorUpDisable = NewSprite<SimpleSprite>("IndicatorUpDisabled", g).gameObject;
        garage._switchCarIndicatorDownActive = NewLabelButton("BtnIndicatorDown", g, "Down").gameObject;
        garage._switchCarIndicatorDownDisable = NewSprite<SimpleSprite>("IndicatorDownDisabled", g).gameObject;

        GameObject indicator = NewObject("CarAttributes", g);
        garage._carIndicator = indicator.AddComponent<CarAtributeIndicatorController>();
        garage._carIndicator._carName = NewText("CarName", indicator.transform, "");
        garage._carIndicator._attributes = NewText("CarBuffs", indicator.transform, "");

        // The controller keeps only the tip objects; the text inside each tip is not kept
        // anywhere.
        garage._slotTip = NewObject("SlotTip", g);
        NewText("SlotTipText", garage._slotTip.transform, "Your car and weapons are shown here.");
        garage._slideTip = NewObject("SlideTip", g);
        NewText("SlideTipText", garage._slideTip.transform, "Swipe to see the other cars.");

        // Car card: a panel of the carousel (neighbours wait left and right at 0.7 scale, dimmed),
        // with the "anchor" the car's picture goes under.
        GameObject card = NewObject("CarCardPrefab", prefabs);
        UIPanel cardPanel = card.AddComponent<UIPanel>();
        // A horizontal carousel: the previous card waits at (-320, 0, 10) and the next at (320, 0,
        // 10). For example, a forward bring-in slides from x -320 to 0 while it scales from 0.7 to
        // 1 and brightens from alpha 0.5 to 1.
        StoreCarouselTransitions(cardPanel, new Vector3(-320f, 0f, 10f), new Vector3(320f, 0f, 10f));
        NewSprite<SimpleSprite>("CarCardBg", card.transform);
        NewObject("anchor", card.transform);
        garage._itemCardPrefab = card;

        // The vehicle info prefab holds price, state, requirement and a buy button; the garage
        // keeps it as _vehicleInfoPrefab.
        GameObject info = NewObject("VehicleInfoPrefab", prefabs);
        VehicleItemInfoController infoController = info.AddComponent<VehicleItemInfoController>();
        infoController._price = NewText("CarPrice", info.transform, "");
        infoController._state = NewText("CarState", info.transform, "");
        infoController._requirement = NewText("CarRequirement", info.transform, "");
        infoController._btnBuy = NewLabelButton("BtnBuyCar", info.transform, "Buy");
        garage._vehicleInfoPrefab = info;
        return garage;
    }

    /// <summary>
    /// Builds the weapon page with its deck, scroll list, equip panel, detail panel and three
    /// prefabs. It needs no store reference.
    /// </summary>
    static EquipmentWeaponController BuildWeaponPage(Transform panel, Transform prefabs)
    {
        GameObject page = NewObject("PageWeapons", panel);
        EquipmentWeaponController weapons = page.AddComponent<EquipmentWeaponController>();
        Transform w = page.transform;

        weapons._listTransform = NewObject("WeaponDeck", w).transform;
        weapons._listTransform.gameObject.AddComponent<UIPanelManager>();
        // Unlike the garage page, this page has both a panel deck and a separate scroll list.
        weapons._weaponlist = NewObject("WeaponScrollList", w).AddComponent<UIScrollList>();
        weapons._btnBack = NewLabelButton("BtnBackGarage", w, "Back");
        weapons._switchIndicatorUpActive = NewLabelButton("BtnIndicatorUp", w, "Up").gameObject;
        weapons._switchIndicatorUpDisable = NewSprite<SimpleSprite>("IndicatorUpDisabled", w).gameObject;
        weapons._switchIndicatorDownActive = NewLabelButton("BtnIndicatorDown", w, "Down").gameObject;
        weapons._switchIndicatorDownDisable = NewSprite<SimpleSprite>("IndicatorDownDisabled", w).gameObject;

        // The equip panel with the two slots; it comes and goes with BringIn/Dismiss.
        GameObject switchPanel = NewObject("SwitchWeaponPanel", w);
        weapons._switchWeaponPanel = switchPanel.AddComponent<UIPanel>();
        weapons._switchWeaponPanel.deactivateAllOnDismiss = true;
        weapons._btnCloseButton = NewLabelButton("BtnCloseSwitch", switchPanel.transform, "Close");
        weapons._btnRefillAll = NewLabelButton("BtnRefillAll", switchPanel.transform, "Refill all");
        weapons._refillAllPrice = NewText("RefillAllPrice", switchPanel.transform, "");
        // Each slot is built by BuildWeaponSlot, and its names come from the two strings passed
        // in.
        weapons._weaponItem1 = BuildWeaponSlot("WeaponSlot1", "BtnChangeSlot1", switchPanel.transform);
        weapons._weaponItem2 = BuildWeaponSlot("WeaponSlot2", "BtnChangeSlot2", switchPanel.transform);

        // The detail panel is a live part of the page, not a prefab, and it gets no UIPanel of its
        // own.
        GameObject detail = NewObject("WeaponDetailPanel", w);
        WeaponDetailController detailController = detail.AddComponent<WeaponDetailController>();
        detailController._weaponName = NewText("DetailName", detail.transform, "");
        detailController._ammo = NewText("DetailAmmo", detail.transform, "");
        detailController._refillPrice = NewText("DetailRefillPrice", detail.transform, "");
        detailController._btnClose = NewLabelButton("BtnCloseDetail", detail.transform, "Close");
        weapons._weaponDetailController = detailController;

        // A deck panel (neighbours wait above and below at 0.7 scale, dimmed), the weapon card
        // put on it, and the ammunition panel put on the card.
        GameObject deckPanel = NewObject("WeaponDeckPanelPrefab", prefabs);
        // A vertical carousel: the previous panel waits 220 above at (0, 220, 10) and the next 220
        // below, with the same 0.7 scale and dimming as the car cards.
        StoreCarouselTransitions(deckPanel.AddComponent<UIPanel>(), new Vector3(0f, 220f, 10f), new Vector3(0f, -220f, 10f));
        weapons._itemCardPrefab = deckPanel;

        // The weapon card is a separate prefab from the deck panel it is put on.
        GameObject card = NewObject("WeaponCardPrefab", prefabs);
        ItemWeaponCardController cardController = card.AddComponent<ItemWeaponCardController>();
        NewSprite<SimpleSprite>("WeaponCardBg", card.transform).height = 200f;
        cardController._itemName = NewText("WeaponName", card.transform, "");
        cardController._price = NewText("WeaponPrice", card.transform, "");
        cardController._state = NewText("WeaponState", card.transform, "");
        cardController._itemIconAnchor = NewObject("WeaponIconAnchor", card.transform).transform;
        cardController._btnBuy = NewLabelButton("BtnBuyWeapon", card.transform, "Buy");
        cardController._btnEquip = NewLabelButton("BtnEquip", card.transform, "Equip");
        cardController._btnDetail = NewLabelButton("BtnDetail", card.transform, "Detail");
        weapons._weaponCardPrefab = card;

        GameObject info = NewObject("WeaponInfoPrefab", prefabs);
        WeaponItemInfoController infoController = info.AddComponent<WeaponItemInfoController>();
        infoController._ammo = NewText("WeaponAmmo", info.transform, "");
        infoController._refillPrice = NewText("WeaponRefillPrice", info.transform, "");
        weapons._weaponInfoPrefab = info;
        return weapons;
    }

    /// <summary>
    /// Builds one equip slot: a change button, a name text and an icon anchor, named from name, so
    /// "WeaponSlot1" gives "WeaponSlot1Name" and "WeaponSlot1IconAnchor". It returns the slot
    /// object, not its handle.
    /// </summary>
    static GameObject BuildWeaponSlot(string name, string buttonName, Transform parent)
    {
        GameObject slot = NewObject(name, parent);
        CurrentEquippedItemHandle handle = slot.AddComponent<CurrentEquippedItemHandle>();
        handle.BtnChange = NewLabelButton(buttonName, slot.transform, "Change");
        handle.NameText = NewText(name + "Name", slot.transform, "");
        handle.ItemIconAnchor = NewObject(name + "IconAnchor", slot.transform).transform;
        return slot;
    }

    /// <summary>
    /// Builds the skill page: a scroll list, back and more-gold buttons, two indicator sprites, and
    /// the skill card and tag prefabs.
    /// </summary>
    static EquipmentSkillController BuildSkillPage(Transform panel, Transform prefabs)
    {
        GameObject page = NewObject("PageSkills", panel);
        EquipmentSkillController skills = page.AddComponent<EquipmentSkillController>();
        Transform k = page.transform;

        skills._list = NewObject("SkillScrollList", k).AddComponent<UIScrollList>();
        // A 600 by 400 view with 4 spacing, the same settings as the bank page's list.
        skills._list.viewableArea = new Vector2(600f, 400f);
        skills._list.itemSpacing = 4f;
        skills._btnBack = NewLabelButton("BtnBackGarage", k, "Back");
        skills._btnGetMoreGold = NewLabelButton("BtnMoreGold", k, "More gold");
        // Here the indicators are plain sprites, with no active and disabled button pairs as on
        // the garage and weapon pages.
        skills._indicatorUp = NewSprite<SimpleSprite>("SkillIndicatorUp", k).gameObject;
        skills._indicatorDown = NewSprite<SimpleSprite>("SkillIndicatorDown", k).gameObject;

        GameObject card = NewObject("SkillCardPrefab", prefabs);
        ItemSkillCardController cardController = card.AddComponent<ItemSkillCardController>();
        NewSprite<SimpleSprite>("SkillCardBg", card.transform).height = 90f;
        cardController._itemName = NewText("SkillName", card.transform, "");
        cardController._level = NewText("SkillLevel", card.transform, "");
        cardController._price = NewText("SkillPrice", card.transform, "");
        cardController._requirement = NewText("SkillRequirement", card.transform, "");
        cardController._itemIconAnchor = NewObject("SkillIconAnchor", card.transform).transform;
        cardController._btnBuy = NewLabelButton("BtnBuy", card.transform, "Buy");
        cardController._btnUnlock = NewLabelButton("BtnUnlock", card.transform, "Unlock");
        skills._skillCardPrefab = card;

        // The tag prefab has no controller, and its text is not kept in any field.
        GameObject tag = NewObject("SkillTagPrefab", prefabs);
        NewSprite<SimpleSprite>("SkillTagBg", tag.transform).height = 40f;
        NewText("TagName", tag.transform, "");
        skills._skillTagPrefab = tag;
        return skills;
    }

    /// <summary>
    /// Builds the bank page and sets two store fields, _bundleCardAnchor and _bundleCardPrefab. It
    /// returns only the IAPBankController.
    /// </summary>
    static IAPBankController BuildBankPage(Transform panel, Transform prefabs, StoreController store)
    {
        GameObject page = NewObject("PageBank", panel);
        IAPBankController bank = page.AddComponent<IAPBankController>();
        Transform b = page.transform;

        bank._list = NewObject("IapScrollList", b).AddComponent<UIScrollList>();
        bank._list.viewableArea = new Vector2(600f, 400f);
        bank._list.itemSpacing = 4f;
        bank._btnBack = NewLabelButton("BtnBackGarage", b, "Back");
        store._bundleCardAnchor = NewObject("BundleAnchor", b).transform;

        // Currency pack card: the bonus banner's objects are children of "BonusBg", which the card
        // adds to its list item only while a discount is on.
        GameObject card = NewObject("IapCardPrefab", prefabs);
        // The card is a UIListItemContainer, and its controller is added on the same object.
        card.AddComponent<UIListItemContainer>();
        ItemIAPCardController cardController = card.AddComponent<ItemIAPCardController>();
        NewSprite<SimpleSprite>("IapCardBg", card.transform).height = 110f;
        cardController._itemName = NewText("IapName", card.transform, "");
        cardController._itemPriceHC = NewText("IapAmountHC", card.transform, "");
        cardController._itemPriceSC = NewText("IapAmountSC", card.transform, "");
        cardController._buyPrice = NewText("IapPrice", card.transform, "");
        cardController._btnBuy = NewLabelButton("BtnBuyIap", card.transform, "Buy");
        cardController._btnBuy.gameObject.AddComponent<Collider>();
        cardController._itemIconAnchor = NewObject("IapIconAnchor", card.transform).transform;
        cardController._loadingIconAnchor = NewObject("IapLoadingAnchor", card.transform).transform;
        // Each StoreAnimation gets one empty clip named "bonus", here and on the bundle card.
        cardController._uiBonusAnimation = StoreAnimation("IapBonusAnim", card.transform);
        GameObject bonusBg = NewObject("BonusBg", card.transform);
        cardController._itemBonusBg = bonusBg;
        GameObject banner = NewSprite<SimpleSprite>("BonusBanner", bonusBg.transform).gameObject;
        cardController._itemBonusInfo = NewText("BonusInfo", banner.transform, "");
        cardController._itemBonusTime = NewText("BonusTime", bonusBg.transform, "");
        bank._iapCardPrefab = card;

        // The bundle card prefab is stored on the store, not on the bank controller.
        GameObject bundle = NewObject("BundleCardPrefab", prefabs);
        ItemIAPBundleCardController bundleController = bundle.AddComponent<ItemIAPBundleCardController>();
        NewSprite<SimpleSprite>("BundleCardBg", bundle.transform).height = 160f;
        // Three bundle slots, each an icon anchor and a count text placed directly on the card.
        bundleController._icon0 = BundleSlot("BundleItem0", bundle.transform);
        bundleController._icon1 = BundleSlot("BundleItem1", bundle.transform);
        bundleController._icon2 = BundleSlot("BundleItem2", bundle.transform);
        bundleController._textTitle = NewText("BundleTitle", bundle.transform, "");
        bundleController._discountInfo = NewText("BundleDiscount", bundle.transform, "");
        bundleController._priceInfo = NewText("BundlePrice", bundle.transform, "");
        bundleController._btnBuy = NewLabelButton("BtnBuyBundle", bundle.transform, "Buy");
        // _buttonTransform is the transform of the same object as _btnBuy.
        bundleController._buttonTransform = bundleController._btnBuy.transform;
        bundleController._uiDiscountAnimation = StoreAnimation("BundleDiscountAnim", bundle.transform);
        store._bundleCardPrefab = bundle;
        return bank;
    }

    /// <summary>
    /// Makes one bundle slot. Both of its objects are direct children of parent, with no slot
    /// object between them, so "BundleItem0" gives "BundleItem0Anchor" and "BundleItem0Count".
    /// </summary>
    static ItemIAPBundleCardController.IAPBundleInfo BundleSlot(string name, Transform parent)
    {
        ItemIAPBundleCardController.IAPBundleInfo slot = new ItemIAPBundleCardController.IAPBundleInfo();
        slot._itemIconAnchor = NewObject(name + "Anchor", parent).transform;
        slot._itemNumText = NewText(name + "Count", parent, "");
        return slot;
    }

    /// <summary>
    /// Adds an Animation to a new child of parent, with one empty clip named "bonus".
    /// </summary>
    static Animation StoreAnimation(string name, Transform parent)
    {
        Animation animation = NewObject(name, parent).AddComponent<Animation>();
        animation.AddClip(new AnimationClip(), "bonus");
        return animation;
    }

    /// <summary>
    /// The unlock panel is a live child of StorePanel with its name, price and confirm and cancel
    /// controls. It has no prefabs.
    /// </summary>
    static UnlockPanelController BuildUnlockPanel(Transform panel)
    {
        GameObject unlock = NewObject("UnlockPanel", panel);
        UnlockPanelController controller = unlock.AddComponent<UnlockPanelController>();
        controller._itemName = NewText("UnlockItemName", unlock.transform, "");
        controller._price = NewText("UnlockPrice", unlock.transform, "");
        controller._btnConfirm = NewLabelButton("BtnUnlockConfirm", unlock.transform, "Unlock");
        controller._btnCancel = NewLabelButton("BtnUnlockCancel", unlock.transform, "Cancel");
        return controller;
    }

    // Transitions of a carousel panel, as the garage and weapon pages read them: slot 0 (bring
    // in forward) comes from prev, slot 1 (bring in back) from next, the dismissals go the other
    // way; animParams[0] moves, [1] scales (neighbours at 0.7), [2] tints (neighbours dimmed).
    static void StoreCarouselTransitions(UIPanel panel, Vector3 prev, Vector3 next)
    {
        // Neighbour panels sit at 0.7 scale with white tint at alpha 0.5; the current panel is at
        // scale 1 and plain white.
        const float neighbourScale = 0.7f;
        Color dim = new Color(1f, 1f, 1f, 0.5f);
        panel.transitions.list[0].animParams = StoreSlide(prev, Vector3.zero, neighbourScale, 1f, dim, Color.white);
        panel.transitions.list[1].animParams = StoreSlide(next, Vector3.zero, neighbourScale, 1f, dim, Color.white);
        // Slots 2 and 3 mirror slots 1 and 0. On the garage, slot 3 takes the card from the centre
        // to (-320, 0, 10), shrinks it from 1 to 0.7 and dims it to alpha 0.5.
        panel.transitions.list[2].animParams = StoreSlide(Vector3.zero, next, 1f, neighbourScale, Color.white, dim);
        panel.transitions.list[3].animParams = StoreSlide(Vector3.zero, prev, 1f, neighbourScale, Color.white, dim);
    }

    /// <summary>
    /// Returns three AnimParams in a fixed order: translate, then scale, then sprite fade. All
    /// three are FromTo and last 0.2 seconds, and the scale is the same on all three axes.
    /// </summary>
    static AnimParams[] StoreSlide(Vector3 from, Vector3 to, float fromScale, float toScale, Color fromColor, Color toColor)
    {
        const float duration = 0.2f;
        return new AnimParams[]
        {
            new AnimParams { type = EZAnimation.ANIM_TYPE.Translate, mode = EZAnimation.ANIM_MODE.FromTo, duration = duration, vec = from, vec2 = to },
            new AnimParams { type = EZAnimation.ANIM_TYPE.Scale, mode = EZAnimation.ANIM_MODE.FromTo, duration = duration, vec = new Vector3(fromScale, fromScale, fromScale), vec2 = new Vector3(toScale, toScale, toScale) },
            new AnimParams { type = EZAnimation.ANIM_TYPE.FadeSprite, mode = EZAnimation.ANIM_MODE.FromTo, duration = duration, color = fromColor, color2 = toColor }
        };
    }
}
