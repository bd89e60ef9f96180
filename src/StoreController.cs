using UnityEngine;
using System.Linq;

// The store: a header over four pages (garage, weapons, power-ups, bank), one shown at a time.
public class StoreController : MonoBehaviour
{
    // Category ids of the store data that select the pages.
    public const string CategoryGarage = "garage";
    public const string CategoryWeapons = "weapon";
    public const string CategoryPowerUps = "powerup";
    public const string CategoryBank = "bank";

    private static StoreController _instance;

    public static StoreController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(StoreController)) as StoreController;
            }
            return _instance;
        }
    }

    public GameObject _storePanel;
    public GameObject _storeHeader;
    public EquipmentCarController _equipmentCarController;
    public EquipmentWeaponController _equipmentWeaponController;
    public EquipmentSkillController _equipmentSkillController;
    public IAPBankController _iapBankController;
    public FilterController _filterController;
    public UnlockPanelController _unlockPanelController;

    public GameObject _bundleCardPrefab;
    public Transform _bundleCardAnchor;

    public UIButton _btnClose;
    public UIButton _btnWeapons;
    public SpriteText _currencyText;
    public SpriteText _hardCurrencyText;

    public SfxPlayer BtnTapSfx;
    public SfxPlayer ItemSlideSfx;
    public SfxPlayer[] ItemUpdateSfx;

    private PlayerProfile _playerProfile;
    private ItemIAPBundleCardController _bundleCard;
    private GameObject _currentPage;
    private bool _isOpen;

    public BuyHelper BuyHelper
    {
        get { return _iapBankController.BuyHelper; }
    }

    // The bank's list, repositioned by the currency cards when their bonus banner changes.
    public UIScrollList _list
    {
        get { return _iapBankController.ScrollList; }
    }

    // Open on any page but the bank.
    public bool Showing
    {
        get { return _isOpen && _currentPage != _iapBankController.gameObject; }
    }

    public bool ShowingIap
    {
        get { return _isOpen && _currentPage == _iapBankController.gameObject; }
    }

    private void Awake()
    {
        _instance = this;
        _btnClose.scriptWithMethodToInvoke = this;
        _btnClose.methodToInvoke = "CloseStorePanel";
        _btnWeapons.scriptWithMethodToInvoke = this;
        _btnWeapons.methodToInvoke = "GoToWeaponStore";
    }

    private void Update()
    {
        if (_isOpen && _playerProfile != null)
        {
            _currencyText.Text = Define.SoftCurrencyChar + " " + _playerProfile.CurrentCurrency.ToString("N0");
            _hardCurrencyText.Text = Define.HardCurrencyChar + " " + _playerProfile.CurrentHardCurrency.ToString("N0");
        }
    }

    // Builds every page while the panel is still active (so the pages have woken), then hides it.
    // The bank goes first: the other pages' cards use its BuyHelper.
    public void Init(PlayerProfile playerProfile, StoreDatabase storeDatabase)
    {
        _playerProfile = playerProfile;

        _iapBankController.Init(playerProfile, storeDatabase);
        BuyHelper.EventOnBuyStoreDataSuccess += OnBuyStoreDataSuccess;
        BuyHelper.EventOnBuyStoreDataSuccessWithBundle += OnBuyStoreDataSuccess;
        // A bought bundle hands each of its items back here to be credited one by one.
        BuyHelper.EventOnBuyStoreDataWithBundle += BuyHelper.BuyItemWithBundle;
        NameIapCardButtons();
        CreateBundleCard(storeDatabase);

        _equipmentCarController.Init(playerProfile, storeDatabase);
        _equipmentWeaponController.Init(playerProfile, storeDatabase);
        _equipmentSkillController.Init(playerProfile, storeDatabase);

        _filterController.CreateFilters(storeDatabase.Categories.ToArray());
        _filterController.EventFilterSelected = OnFilterSelected;

        _unlockPanelController.Close();
        _storePanel.SetActiveRecursively(false);
        _isOpen = false;
        _currentPage = null;
    }

    // Card buttons are named after their item so that each card can be tapped by name.
    private void NameIapCardButtons()
    {
        for (int i = 0; i < _list.Count; i++)
        {
            ItemIAPCardController card = _list.GetItem(i).gameObject.GetComponent<ItemIAPCardController>();
            card._btnBuy.gameObject.name = "BtnBuyIap_" + card.StoreItemData.Id;
        }
    }

    private void CreateBundleCard(StoreDatabase storeDatabase)
    {
        StoreData bundle = storeDatabase
            .Where(i => i.VisibleOnStore && ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.IapBundle)
            .OrderBy(i => i.Order)
            .FirstOrDefault();
        if (bundle == null)
            return;

        GameObject card = Instantiate(_bundleCardPrefab) as GameObject;
        card.SetActiveRecursively(true);
        Utils.SetParent(card.transform, _bundleCardAnchor);
        card.transform.localPosition = Vector3.zero;
        _bundleCard = card.GetComponent<ItemIAPBundleCardController>();
        _bundleCard.FillData(bundle);
        _bundleCard.EventBuy = BuyIapItem;
    }

    private void BuyIapItem(StoreData storeData)
    {
        if (BuyHelper.StoreData == null)
        {
            BuyHelper.BuyItem(storeData);
        }
    }

    public void ShowStorePanel()
    {
        GoToGarage();
    }

    public void CloseStorePanel()
    {
        _unlockPanelController.Close();
        _storePanel.SetActiveRecursively(false);
        _isOpen = false;
        _currentPage = null;
        BtnTapSfx.Play();
        if (MainMenuManager.Instance != null)
        {
            // The menu ignores its buttons until its state is cleared.
            MainMenuManager.Instance.ClearState();
        }
    }

    public bool IsStoreOpen()
    {
        return _isOpen;
    }

    public void GoToGarage()
    {
        ShowPage(_equipmentCarController.gameObject);
        SetFilterName(CategoryGarage);
        _equipmentCarController.InitGarageTutorial();
    }

    public void GoToWeaponStore()
    {
        ShowPage(_equipmentWeaponController.gameObject);
        SetFilterName(CategoryWeapons);
    }

    public void GoToSkillStore()
    {
        ShowPage(_equipmentSkillController.gameObject);
        SetFilterName(CategoryPowerUps);
    }

    public void GoToIAPStore()
    {
        ShowPage(_iapBankController.gameObject);
        SetFilterName(CategoryBank);
    }

    // OK of the not-enough-currency popup on the main menu: the bank.
    public void EventStorePopUp()
    {
        GoToIAPStore();
    }

    // OK of the not-enough-currency popup during a run: leave the run for the store's bank.
    public void EventStorePopupInRecommend()
    {
        Game.Instance.GoToStore();
        GoToIAPStore();
    }

    private void OnFilterSelected(string categoryId)
    {
        switch (categoryId)
        {
            case CategoryGarage:
                ShowPage(_equipmentCarController.gameObject);
                _equipmentCarController.InitGarageTutorial();
                break;
            case CategoryWeapons:
                ShowPage(_equipmentWeaponController.gameObject);
                break;
            case CategoryPowerUps:
                ShowPage(_equipmentSkillController.gameObject);
                break;
            case CategoryBank:
                ShowPage(_iapBankController.gameObject);
                break;
        }
    }

    private void SetFilterName(string categoryId)
    {
        foreach (StoreCategoryData category in _filterController.StoreCateGoryData)
        {
            if (category.CategoryId == categoryId)
            {
                _filterController.SetCurrentFilterName(category.CategoryName);
                return;
            }
        }
    }

    // Opens the panel if needed and swaps the page. A page's children are activated before the
    // page itself, so the page's OnEnable, which hides the parts it does not want, comes last.
    private void ShowPage(GameObject page)
    {
        if (!_isOpen)
        {
            _isOpen = true;
            _storePanel.active = true;
            ActivateTree(_storeHeader);
            // The filter's entries show only while its drop-down is open.
            foreach (Transform entry in _filterController._filterAnchor.transform)
            {
                entry.gameObject.SetActiveRecursively(false);
            }
        }
        if (_currentPage == page)
            return;

        _unlockPanelController.Close();
        if (_currentPage != null)
        {
            _currentPage.SetActiveRecursively(false);
        }
        _currentPage = page;
        ActivateTree(page);

        if (page == _equipmentWeaponController.gameObject)
        {
            _equipmentWeaponController._switchWeaponPanel.Dismiss();
            _equipmentWeaponController._weaponDetailController.Close();
        }
    }

    private static void ActivateTree(GameObject root)
    {
        foreach (Transform child in root.transform)
        {
            child.gameObject.SetActiveRecursively(true);
        }
        root.active = true;
    }

    // True when buying more of this item would be pointless: a car, weapon or upgrade already
    // owned. Consumables and currency have no maximum.
    public bool CheckItemMax(StoreData storeData)
    {
        ItemData.ItemTypes type = ItemData.GetItemType(storeData.ItemData);
        if (type == ItemData.ItemTypes.Consumption || type == ItemData.ItemTypes.Currency)
            return false;
        return _playerProfile.PlayerInventory.GetItemAmount(storeData.ItemData) > 0;
    }

    // An in-app purchase may start only when none is waiting for the billing answer.
    public bool CheckIapState()
    {
        return BuyHelper != null && BuyHelper.StoreData == null;
    }

    // A car bought is the car in view, so it becomes the equipped one.
    private void OnBuyStoreDataSuccess(StoreData storeData)
    {
        if (storeData.ItemData is VehicleData)
        {
            _playerProfile.EquipItemVehicle(storeData.ItemData);
        }
        UpdateAllVehicleItemState();
        _equipmentWeaponController.UpdateAllWeaponItemState();
        _equipmentWeaponController.UpdateWeaponInfoState();
        UpdateAllSkillItemState();
        UpdateAllIapItemState();
    }

    public void UpdateAllVehicleItemState()
    {
        _equipmentCarController.UpdateVehicleInfoState();
        _equipmentCarController.UpdateValidPowerUpItemNumber();
    }

    public void UpdateAllSkillItemState()
    {
        _equipmentSkillController.UpdateAllSkillItemState();
    }

    public void UpdateAllIapItemState()
    {
        _iapBankController.UpdateAllIapItemState();
        if (_bundleCard != null)
        {
            _bundleCard.UpdateItem();
        }
    }

    public void UpdateAllRemoteIAPInfo()
    {
        _iapBankController.UpdateAllRemoteIAPInfo();
        if (_bundleCard != null)
        {
            _bundleCard.UpdateRemoteIAPInfo();
        }
    }

    public void ResetAllIapCard()
    {
        _iapBankController.ResetAllIapCard();
    }

    // Subscription offers changed: the subscription (VIP) cards live in the bank.
    public void UpdateVIPItemState()
    {
        UpdateAllIapItemState();
    }

    // Price of one step of an item as shown on the cards: hard currency if the price has any,
    // else soft currency.
    public static string PriceText(string itemId, string priceId)
    {
        int sc = StorePriceManager.GetFinalDataById(itemId, priceId, (int)StorePriceManager.PriceIndexMapping.GCPrice);
        int hc = StorePriceManager.GetFinalDataById(itemId, priceId, (int)StorePriceManager.PriceIndexMapping.IAPPrice);
        if (hc > 0)
            return Define.HardCurrencyChar + " " + hc.ToString("N0");
        return Define.SoftCurrencyChar + " " + sc.ToString("N0");
    }
}
