/*
 * Builds a scrolling store page of upgrade and consumable cards and keeps their state current.
 * Init must be called with a profile and a store database: it sets up a BuyHelper, selects the
 * visible items of the upgrade types and Consumption, sorts them by Order and fills the list. Card
 * buy and unlock callbacks are routed by item type to BuyHelper, whose success events refresh
 * every card and play a random store sound. Update switches the up and down scroll indicators when
 * the scroll position changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EquipmentSkillController : MonoBehaviour
{
    public UIScrollList _list;
    public GameObject _skillCardPrefab;
    public GameObject _skillTagPrefab;
    
    public UIButton _btnBack;
    public UIButton _btnGetMoreGold;
    public GameObject _indicatorUp;
    public GameObject _indicatorDown;
    
    IEnumerable<StoreData> _storeSkillItemList;
    private PlayerProfile _playerProfile;
    private BuyHelper _buyHelper;
    /// <summary>
    /// Starts at -1 so the first Update sees a change and sets the indicators, unless the list
    /// reports exactly -1.
    /// </summary>
    private float _lastScrollPosition = -1;
    
    private bool _initialized;
    
    public UIScrollList ScrollList { get { return _list; } }

    private void OnEnable()
    {
		// This can run before Init, when the list may still be empty, so the refresh simply walks
		// whatever items exist.
		UpdateAllSkillItemState();
    }

    private void OnDestroy()
    {
        // The helper exists only if Init received a non-null profile.
        if (_buyHelper != null)
        {
            _buyHelper.EventOnBuySuccess -= OnBuySuccess;
            _buyHelper.EventOnBuyUpdateItemSuccess -= OnBuyUpdateItemSuccess;
        }
    }
    
    private void Awake()
    {
        // Buttons call these methods by name on the StoreController singleton, so that instance
        // must already exist when Awake runs.
        _btnBack.scriptWithMethodToInvoke = StoreController.Instance;
        _btnBack.methodToInvoke = "GoToGarage";
        
        _btnGetMoreGold.scriptWithMethodToInvoke = StoreController.Instance;
        _btnGetMoreGold.methodToInvoke = "GoToIAPStore";
    }

    private void Update()
    {
        if (_lastScrollPosition != _list.ScrollPosition)
        {
            _lastScrollPosition = _list.ScrollPosition;
            // Example: 0.05 shows only the down arrow, 0.5 shows both and 0.95 shows only the up
            // arrow. A position of exactly 0.1 or 0.9 matches no branch, so the indicators keep
            // their last state.
            if (_list.ScrollPosition < .1f)
            {
                _indicatorUp.SetActiveRecursively(false);
                _indicatorDown.SetActiveRecursively(true);
            }
            else if (_list.ScrollPosition > .1 && _list.ScrollPosition < .9f)
            {
                _indicatorUp.SetActiveRecursively(true);
                _indicatorDown.SetActiveRecursively(true);
            }
            else if (_list.ScrollPosition > .9f)
            {
                _indicatorUp.SetActiveRecursively(true);
                _indicatorDown.SetActiveRecursively(false);

            }
        }
    }
    
    public void Init(PlayerProfile playerProfile, StoreDatabase storeDatabase)
    {
        _playerProfile = playerProfile;
        
        if (_playerProfile != null)
        {
            _buyHelper = new BuyHelper(_playerProfile);
            _buyHelper.EventOnBuySuccess += OnBuySuccess;
           	_buyHelper.EventOnBuyUpdateItemSuccess += OnBuyUpdateItemSuccess;
            // Store-data purchases ignore the data passed and use the same refresh-and-sound
            // handler.
            _buyHelper.EventOnBuyStoreDataSuccess += d => OnBuySuccess();
        }
        
        if(storeDatabase != null)
        {
            // This stores a deferred query, so the filter and sort run again each time the
            // sequence is enumerated. OrderBy is stable, so items with equal Order keep their
            // database order.
            _storeSkillItemList = storeDatabase.Where(i => 
                i.VisibleOnStore &&
                (ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.InCarUpdata || 
                 ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.OnCarUpdate ||
                 ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.NitrogenUpdate ||
                 ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.ShockUpdate ||
                 ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.SCBagUpdate ||
                 ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.RepairKitUpdate ||
                 ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.Consumption)
            )
                .OrderBy(i => i.Order);
            _initialized = true;
            
            // Cards are appended without clearing the list, so each further Init call with a
            // database adds another full set.
            CreateSkillList();
        }
    }
    
    private void CreateSkillList()
    {
        // Each flag makes sure its section tag is inserted once, before the first item of its
        // kind. Example: with Order giving boost, consumable, boost, the list becomes POWERUP tag,
        // boost, SPECIAL_ITEMS tag, consumable, boost.
        bool hasDisplayedConsumables = false;
        bool hasDisplayedBoosts = false;
        if (_storeSkillItemList != null && _list != null)
        {          
            foreach (StoreData storeSkillItem in _storeSkillItemList)
            {
                // add skill tag
                if(storeSkillItem.ItemData.GetItemType() == ItemData.ItemTypes.Consumption)
                {
                    if( !hasDisplayedConsumables )
                    {
                        GameObject tagItem = Instantiate(_skillTagPrefab) as GameObject;
                        tagItem.transform.FindChild("TagName").GetComponent<SpriteText>().Text = "STR_STORE_TAG_SPECIAL_ITEMS";
                        _list.AddItem(tagItem);
                        hasDisplayedConsumables = true;
                    }
                }
                else if( !hasDisplayedBoosts )
                {
                    GameObject tagItem = Instantiate(_skillTagPrefab) as GameObject;
                    tagItem.transform.FindChild("TagName").GetComponent<SpriteText>().Text = "STR_STORE_TAG_POWERUP";
                    _list.AddItem(tagItem);
                    hasDisplayedBoosts = true;
                }
                
                GameObject item = Instantiate(_skillCardPrefab) as GameObject;
                ItemSkillCardController skillItemCardController = item.GetComponent<ItemSkillCardController>();
                skillItemCardController.FillData(storeSkillItem, _playerProfile);
                // The card reports buy and unlock clicks back through these delegates.
                skillItemCardController.EventBuy = BuyItem;
                skillItemCardController.EventUnlock = UnlockItem;
                _list.AddItem(item);
            }
            // Lays out the list once, after all items have been added.
            _list.RepositionItems();
        }
    }
    
    public void UpdateAllSkillItemState()
    {
        if (_list == null)
            return;
        
        for (int i = 0; i < _list.Count; i++)
        {
            GameObject item = _list.GetItem(i).gameObject;
            ItemSkillCardController itemSkillCardController = item.GetComponent<ItemSkillCardController>();
            // Tag rows carry no card controller, so they are skipped here.
            if (itemSkillCardController != null)
            {
                itemSkillCardController.UpdateComponents();
            }
        }
        _list.RepositionItems();
    }
    
    public void BuyItem(StoreData storeData)
    {
        // Consumables are bought as StoreData, while the six upgrade types pass only their
        // ItemData to BuySkillUpdate. Any other type does nothing.
        if (ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.Consumption)
           _buyHelper.BuyItem(storeData);
       	else if (ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.NitrogenUpdate ||
                 ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.ShockUpdate ||
                 ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.InCarUpdata ||
                 ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.OnCarUpdate ||
                 ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.SCBagUpdate ||
                 ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.RepairKitUpdate)
       		_buyHelper.BuySkillUpdate(storeData.ItemData);
    }

    public void OnBuySuccess()
    {
        UpdateAllSkillItemState();
        // The integer overload excludes the maximum, so the index falls in 0 to Length-1. With no
        // sounds it returns 0, and the check then skips playback.
        int soundIndex = UnityEngine.Random.Range(0, StoreController.Instance.ItemUpdateSfx.Length);
        if(soundIndex < StoreController.Instance.ItemUpdateSfx.Length)
            StoreController.Instance.ItemUpdateSfx[soundIndex].Play();
       
    }
    
    private void OnBuyUpdateItemSuccess()
    {
        UpdateAllSkillItemState();
        
        // Same random sound choice as OnBuySuccess.
        int soundIndex = UnityEngine.Random.Range(0, StoreController.Instance.ItemUpdateSfx.Length);
        if(soundIndex < StoreController.Instance.ItemUpdateSfx.Length)
            StoreController.Instance.ItemUpdateSfx[soundIndex].Play();
    }
    
    public void UnlockItem(StoreData storeData)
    {
        // Only these two upgrade types can be unlocked here, and other types are ignored.
        if (ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.SCBagUpdate ||
            ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.RepairKitUpdate)
            _buyHelper.BuyUnlockSkillUpdate(storeData);
    }
}
