/// <summary>
/// IAP bank controller
/// </summary>

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class IAPBankController : MonoBehaviour 
{
	public UIScrollList _list;
	public GameObject _iapCardPrefab;
	public UIButton _btnBack;

	private bool _initialized = false;

	private UIButton _btnIndicatorUp;
	private UIButton _btnIndicatorDown;

    public UIScrollList ScrollList{
        get { return _list; }
    }

	private PlayerProfile _playerProfile;
	private IEnumerable<StoreData> _storeIAPItemList = null;
	private BuyHelper _buyHelper;
	private int _pageTurningTime = 0;
	private float _pageTurningInterval = 0f;

	
	void Awake()
	{
		// The back button reaches the store's GoToGarage through a method-name string, so that
		// name must match the store's method.
		_btnBack.scriptWithMethodToInvoke = StoreController.Instance;
		_btnBack.methodToInvoke = "GoToGarage";
	}

	void OnEnable()
	{
		// Refreshes prices and bonus banners each time the bank becomes visible; before Init the
		// list has no cards, so nothing happens.
		UpdateAllIapItemState ();
	}

	void Update()
	{
	}

    public BuyHelper BuyHelper {
        get {
            return _buyHelper;
        }
    }
	

	/// <summary>
	/// Each call appends another full set of cards. A null database leaves the query null, and no
	/// cards are created.
	/// </summary>
	public void Init(PlayerProfile playerProfile, StoreDatabase storeDatabase)
	{
		_playerProfile = playerProfile;
		
        if (_playerProfile != null)
        {
		    _buyHelper = new BuyHelper(_playerProfile);
        }

        if (storeDatabase != null)
        {
            // The query is deferred and runs when CreateIapCardList enumerates it: visible
            // currency items sorted by Order.
            _storeIAPItemList =
                from i in storeDatabase
                where i.VisibleOnStore && ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.Currency
				orderby i.Order
                select i;
        }
       
		CreateIapCardList();

		_initialized = true;
	}

    private void CreateIapCardList()
    {
		if (_storeIAPItemList != null && _list != null)
        {
            foreach (StoreData item in _storeIAPItemList)
            {
                GameObject cardObject = (GameObject)Instantiate(_iapCardPrefab);
                ItemIAPCardController card = cardObject.GetComponent<ItemIAPCardController>();
                // Set the item information 
                card.FillData(item, StoreController.Instance);
                // Each card reports its purchase request back through BuyItem.
                card.EventBuy = BuyItem;

                _list.AddItem(cardObject);
            }

            _list.RepositionItems();
        }
    }

    /// <summary>
    /// The request is ignored while the helper still holds a StoreData, so a second tap cannot
    /// start another purchase alongside the first.
    /// </summary>
    private void BuyItem(StoreData storeData)
    {
        if (_buyHelper.StoreData == null)
        {
            _buyHelper.BuyItem(storeData);
        }
    }


    public void UpdateAllIapItemState()
    {
        if (_list == null)
            return;

        for (int i = 0; i < _list.Count; i++)
        {
            GameObject cardObject = _list.GetItem(i).gameObject;

            ItemIAPCardController card = cardObject.GetComponent<ItemIAPCardController>();
            card.UpdateItem();
        }
        // Card updates can show or hide bonus backgrounds, which changes card sizes, so the list
        // is laid out again.
        _list.RepositionItems();
    }
    

    public void UpdateAllRemoteIAPInfo()
    {
        if (_list == null)
            return;

        for (int i = 0; i < _list.Count; i++)
        {
            GameObject cardObject = _list.GetItem(i).gameObject;
            ItemIAPCardController card = cardObject.GetComponent<ItemIAPCardController>();
            // Copies the remotely reported price into each card; unlike UpdateAllIapItemState, it
            // does not reposition the list.
            card.UpdateRemoteIAPInfo();
        }
    }

	public void ResetAllIapCard(){
		if (_list == null)
			return;
		
		for (int i = 0; i < _list.Count; i++)
		{
			GameObject cardObject = _list.GetItem(i).gameObject;
			ItemIAPCardController card = cardObject.GetComponent<ItemIAPCardController>();
			card.HideLoadingIcon();
		}
	}
}
