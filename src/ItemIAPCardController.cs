/// <summary>
/// IAP card controller.
/// </summary>
using System;
using UnityEngine;
using System.Text;

public class ItemIAPCardController : MonoBehaviour 
{
    private StoreData _storeItemData;
	private StoreController _storeController;

	/// <summary>
	/// Current thumbnail instance; each setup destroys it and creates a new one.
	/// </summary>
	private GameObject _itemIcon = null;
	public SpriteText _itemName;
	public SpriteText _itemPriceHC;
	public SpriteText _itemPriceSC;
	public SpriteText _buyPrice;

	public UIButton _btnBuy;
 	public Animation _uiBonusAnimation;
    public Action<StoreData> EventBuy;

	public Transform _itemIconAnchor;
	public Transform _loadingIconAnchor;

	//ChargeBonus
	public SpriteText _itemBonusInfo;
	public SpriteText _itemBonusTime;
	public GameObject _itemBonusBg;
	private bool _isShowBonusTime = false;
	private float countTimer = 10;

	/// <summary>
	/// Set once a discount is found; it enables the periodic bonus animation in Update.
	/// </summary>
	private bool _isBonusTime = false;
	private float _nBonusTime = 0;
	private DateTime _bonusEndTime;

	private Transform _transform = null;
	private UIListItemContainer _container;
	private bool _initialized = false;
	
	/// <summary>
	/// These two counters make CheckBonusInfo reposition the store list only once per switch
	/// between the discounted and non-discounted states.
	/// </summary>
	private int _addDiscountBgTimes = 0;
	private int _removeDiscountBgTimes = 0;
    
    public StoreData StoreItemData {
        get { return _storeItemData; }
    }

	void Awake()
	{
		_container = this.gameObject.GetComponent<UIListItemContainer>();
		_transform = transform;
	}
	
	void Start()
	{
		// The int overload is used, so there is a whole 10 to 19 seconds between bonus animations.
		countTimer = UnityEngine.Random.Range(10, 20);
		_btnBuy.AddInputDelegate(OnBuy);
	}
	
	void Update()
	{	
		if(_isShowBonusTime)
		{
			UpdateBonusTime();
		}
		
		if(_isBonusTime)
		{
			_nBonusTime += Time.deltaTime;
			if (_nBonusTime > countTimer && !_uiBonusAnimation.isPlaying
				&& _transform.gameObject.active)
			{
				_nBonusTime = 0;
				_uiBonusAnimation.Play();
			}
		}
	}
	

    public void FillData(StoreData storeItemData, StoreController storeController)
	{
		// Both arguments must be non-null, or the call is ignored.
		if(storeItemData != null && storeController != null)
		{
			_storeItemData = storeItemData;
			_storeController = storeController;
			SetupIAPItem();
		}
	}

	private void SetupIAPItem()
	{	
		if(_storeItemData.ItemData.ThumbImagePrefab != null)
        {
            if (_itemIcon != null)
                Destroy(_itemIcon);

            _itemIcon = Instantiate(_storeItemData.ItemData.ThumbImagePrefab) as GameObject;
            _itemIcon.transform.parent = _itemIconAnchor;
			// VIP items get a fixed offset icon position; other items sit on the anchor.
			if (_storeItemData.ItemData._id.Contains("VIP"))
			{
				_itemIcon.transform.localPosition = new Vector3(147f, 0f,-25f);
			}
			else
			{
				_itemIcon.transform.localPosition = Vector3.zero;
			}
            HideLoadingIcon();
        }
		UpdateItem();
		// Runs after UpdateItem so that a price already known remotely replaces the local one and
		// is redrawn.
		UpdateRemoteIAPInfo();
	}	

	void OnEnable()
	{
		if (_storeItemData != null) 
		{
			UpdateItem ();
		}
	}
	
	public void DisableButton()
	{
		_btnBuy.transform.collider.enabled = false;
	}
	
	public void EnableButton()
	{
		_btnBuy.transform.collider.enabled = true;
	}

	//Update price of HC & SC
	public void UpdateItem()
	{
		// Bonus background children are unregistered from the list container and hidden first,
		// undoing what CheckBonusInfo added, so repeated updates do not register them twice.
		foreach(Transform bonusBg in _itemBonusBg.transform)
		{
			foreach(Transform bonusContainer in bonusBg)
			{
                _container.RemoveChild(bonusContainer.gameObject);
			}
            _container.RemoveChild(bonusBg.gameObject);
		}

		_itemBonusBg.SetActiveRecursively(false);
		_isShowBonusTime = false;
		if (_itemPriceHC != null && _itemPriceSC != null) 
		{
			StoreDataRemoter sdr = StorePriceManager.Instance.GetDataById (_storeItemData.ItemData.Id, _storeItemData.Id);
			
			int sc = StorePriceManager.GetFinalDataById (sdr, StorePriceManager.INDEX_SC);
			int hc = StorePriceManager.GetFinalDataById (sdr, StorePriceManager.INDEX_HC);
			
			// Only one currency is shown: hard currency when above 0, otherwise soft. N0 groups
			// thousands, so 12500 reads "12,500" in an English culture.
			if (hc > 0) 
	        {
				_itemPriceHC.Text = Define.HardCurrencyChar + " " + hc.ToString("N0");
				_itemPriceSC.gameObject.SetActiveRecursively(false);
			}
			else
			{
				_itemPriceSC.Text = Define.SoftCurrencyChar + " " + sc.ToString("N0");
				_itemPriceHC.gameObject.SetActiveRecursively(false);
			}
			// VIP cards hide the name and blank both price labels.
			if(_storeItemData.ItemData.Id.Contains("VIP"))
			{
				_itemName.gameObject.SetActiveRecursively(false);
				_itemPriceSC.Text = _itemPriceHC.Text = string.Empty;
			}
			CheckBonusInfo(sdr);

        }
        
        if (_buyPrice != null) 
        {
			_buyPrice.Text = _storeItemData.IapCost.PriceString();
		}
        
        if (_itemName != null) {
            _itemName.Text = (_storeItemData.ItemData as ItemCurrency).Name;
        }
	}
	
	public void UpdateRemoteIAPInfo()
	{
		if(RemotePurchase.Instance != null)
		{
			foreach(IAPInfo validIAP in RemotePurchase.Instance.ValidIAPIDs)
			{
				if(validIAP._iapId == _storeItemData.IapCost._iapId)
				{
					_storeItemData.IapCost._cost = validIAP._cost;
					_storeItemData.IapCost._symbol = validIAP._currencySymbol;
					_initialized = true;
					UpdateItem();
					break;
				}
			}
		}
	}

	public void ShowLoadingIcon()
	{
	}

	public void HideLoadingIcon()
	{
	}
	
	public void OnBuy(ref POINTER_INFO inf)
	{
		if (inf.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            // When purchase is unavailable, the tap is dropped silently with no sound.
            if (!StoreController.Instance.CheckIapState())
            {
                return;
            }
            else
            {
                if (EventBuy != null)
                {
                    EventBuy(_storeItemData);
                }
            }
			StoreController.Instance.BtnTapSfx.Play();
		}
	}

	public void CheckBonusInfo(StoreDataRemoter sdr)
	{
		if(StorePriceManager.IsDiscountInEffect(sdr))
		{			
			foreach(Transform bonusBg in _itemBonusBg.transform)
			{
                _container.AddChild(bonusBg.gameObject);
				foreach(Transform bonusContainer in bonusBg)
				{
					_container.AddChild(bonusContainer.gameObject);
				}
			}
			
			_itemBonusBg.SetActiveRecursively(true);
			
			// The rate is a fraction, so 0.25 becomes 25. The value is truncated and made
			// positive, so -0.25 also shows 25.
			float tmpDiscountRate = 100 * sdr._showDiscountRate;
			
			int discountRate = (int)tmpDiscountRate;
			discountRate = Math.Abs(discountRate);
			
			_itemBonusInfo.Text = string.Format(LocaleManager.Instance.GetString("STR_STORE_BONUS_LABLE"), discountRate.ToString());
			_bonusEndTime = StorePriceManager.StringToDateTime(sdr._discountEndTime);
			
			// Without the show flag, the countdown label is hidden and Update does not refresh it.
			_isShowBonusTime = sdr._isShowDiscountTime;
			if(!_isShowBonusTime)
			{
				_itemBonusTime.gameObject.SetActiveRecursively(false);
			}
			
			_nBonusTime = 0;
			_isBonusTime = true;
			UpdateBonusTime();
			// resposition items, in case the bonus changes the bg's scale
			if(_addDiscountBgTimes == 0){
				StoreController.Instance._list.RepositionItems();
				++_addDiscountBgTimes;
				_removeDiscountBgTimes = 0;
			}	
		}
		else {
			if(_removeDiscountBgTimes == 0){
				StoreController.Instance._list.RepositionItems();
				++_removeDiscountBgTimes;
				_addDiscountBgTimes = 0;
			}
		}
	}
	
	/// <summary>
	/// Shows whole remaining hours without wrapping at a day, so 1 day 2 h 5 min 9 s reads
	/// 26:05:09. Once the end time passes, the label keeps its last text.
	/// </summary>
	public void UpdateBonusTime()
	{
		if(DateTime.Now < _bonusEndTime)
		{
			DateTime dtNow = DateTime.Now;
			TimeSpan time = _bonusEndTime - dtNow;
			_itemBonusTime.Text =  string.Empty + ((int)time.TotalHours).ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
		}
	}

	private void EventNetworkePopUp()
	{
		WindowManager.Instance.CloseAllWindows();
	}
}
