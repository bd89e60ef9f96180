/*
 * Drives one store card for an in-app bundle of up to three items. FillData stores the StoreData,
 * builds an icon and a quantity label for each of the three bundle entries, and sets the title,
 * discount text and price. OnBuy checks every entry against its maximum and checks the store's
 * purchase state before raising EventBuy. UpdateRemoteIAPInfo copies the remotely reported price
 * into the item's cost and redraws it, and Update replays a discount animation at a random
 * interval.
 */
using UnityEngine;
using System;
using System.Text;

public class ItemIAPBundleCardController : MonoBehaviour
{
    private StoreData _storeItemData;

	private GameObject _itemIcon0 = null; 
	private GameObject _itemIcon1 = null; 
	private GameObject _itemIcon2 = null;

	[Serializable]
	public class IAPBundleInfo
	{
		public Transform _itemIconAnchor;
		public SpriteText _itemNumText;
	}

	public IAPBundleInfo _icon0;
	public IAPBundleInfo _icon1;
	public IAPBundleInfo _icon2;

	public SpriteText _textTitle = null;
	public SpriteText _discountInfo = null;
	public SpriteText _priceInfo = null;

	public UIButton _btnBuy;

	private float countTimer = 10;
	public Animation _uiDiscountAnimation = null;
	public Transform _buttonTransform;
	private float _discountTime = 0;
	private Transform _transform = null;
    
    public StoreData StoreItemData {
        get { return _storeItemData; }
    }
	
	public Action<StoreData> EventBuy;

	void Awake()
	{
		_transform = transform;
		// The int overload of Random.Range excludes the maximum, so each card waits a whole 10 to
		// 19 seconds, which keeps cards from animating in step.
		countTimer = UnityEngine.Random.Range(10, 20);
	}

	void Start()
	{
		_btnBuy.AddInputDelegate(OnBuy);
	}

	void Update()
	{
		_discountTime += Time.deltaTime;
		// The timer keeps counting while the animation plays and resets only when the animation
		// starts again.
		if (_discountTime > countTimer && !_uiDiscountAnimation.isPlaying && _transform.gameObject.active)
		{
			_discountTime = 0;
			_uiDiscountAnimation.Play();
		}
	}


    public void FillData(StoreData storeItemData)
	{
		// A null argument is ignored, and any previous data stays in place.
		if(storeItemData != null)
		{
			_storeItemData = storeItemData;
            SetupIAPBundleItem();
            // This runs after setup, so the price label ends as the formatted PriceString,
            // replacing the raw Cost written by SetupIAPBundleItem.
            UpdateItem();
		}
	}

    private void SetupIAPBundleItem()
	{	
        ItemIapBundle bundle = (ItemIapBundle)(_storeItemData.ItemData);
        SetupIcon(bundle._bundleInfo0, _icon0, ref _itemIcon0);
		
		SetupIcon(bundle._bundleInfo1, _icon1, ref _itemIcon1);
		SetupIcon(bundle._bundleInfo2, _icon2, ref _itemIcon2);

		_textTitle.Text = LocaleManager.Instance.GetString(bundle.Name);
		// The localized template receives _discountValue as its first format argument.
		_discountInfo.Text = string.Format(LocaleManager.Instance.GetString(bundle._discountInfo), bundle._discountValue);
		_priceInfo.Text = _storeItemData.IapCost.Cost.ToString();
		
		_discountTime = 0;
	}

	/// <summary>
	/// itemIcon is passed by ref so the slot's field always holds the current instance, and the old
	/// one can be hidden or destroyed.
	/// </summary>
	void SetupIcon(ItemIapBundle.BundleInfo bundleInfo, IAPBundleInfo icon, ref GameObject itemIcon)
	{

		// A missing thumbnail hides the slot's old icon and blanks its count rather than leaving
		// stale content.
		if(null == bundleInfo._item.ThumbImagePrefab)
		{
			if(null != itemIcon)
			{
				itemIcon.SetActiveRecursively(false);
			}
			icon._itemNumText.Text = string.Empty;
			return;
		}

        if (itemIcon != null)
            Destroy(itemIcon);

        itemIcon = Instantiate(bundleInfo._item.ThumbImagePrefab) as GameObject;
        itemIcon.transform.parent = icon._itemIconAnchor;
        itemIcon.transform.localScale = new Vector3(bundleInfo._scale, bundleInfo._scale, bundleInfo._scale);
		itemIcon.transform.localPosition = bundleInfo._locPos;
		
		StoreData tempStoreData = bundleInfo._item.GetStoreDataById(bundleInfo.ItemId);
		// Consumables show GiveNumber, and currency shows the hard amount when above 0, otherwise
		// the soft amount. None is blanked, and any other type keeps the previous text.
		if(ItemData.GetItemType(tempStoreData.ItemData) == ItemData.ItemTypes.Consumption) 
        {
			icon._itemNumText.Text = "x "+tempStoreData.GiveNumber;
		}
		else if(ItemData.GetItemType(tempStoreData.ItemData) == ItemData.ItemTypes.Currency)
		{
			int tempSc = StorePriceManager.GetFinalDataById(tempStoreData.ItemData.Id, tempStoreData.Id, StorePriceManager.INDEX_SC);
			int tempHc = StorePriceManager.GetFinalDataById(tempStoreData.ItemData.Id, tempStoreData.Id, StorePriceManager.INDEX_HC);
			if(tempHc > 0)
			{
				icon._itemNumText.Text = "x "+tempHc.ToString();
			}
			else
			{
				icon._itemNumText.Text = "x "+tempSc.ToString();
			}
		}
		else if(ItemData.GetItemType(tempStoreData.ItemData) == ItemData.ItemTypes.None)
		{
			icon._itemNumText.Text = string.Empty;
		}

	}
    
    private bool CheckItemMax(ItemIapBundle.BundleInfo bundleInfo)
    {
        StoreData storeData = bundleInfo._item.GetStoreDataById(bundleInfo.ItemId);
        return StoreController.Instance.CheckItemMax(storeData);
    }
    
    private void EventBuyItem(ItemIapBundle.BundleInfo bundleInfo)
    {
        if (EventBuy != null)
        {
            EventBuy(bundleInfo._item.GetStoreDataById(bundleInfo.ItemId));
        }
    }

    public void OnBuy(ref POINTER_INFO inf)
    {
        if (inf.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            bool full = false;
            ItemIapBundle bundle = (ItemIapBundle)(_storeItemData.ItemData);
            // Each line ORs one entry's maximum check into full, so a single maxed entry blocks
            // the whole bundle.
            full = CheckItemMax(bundle._bundleInfo0) || full ? true : false;
            full = CheckItemMax(bundle._bundleInfo1) || full ? true : false;
            full = CheckItemMax(bundle._bundleInfo2) || full ? true : false;
            
            // The purchase starts and the tap sound plays only when none of the bundle's items is
            // already at its maximum and the store reports that in-app purchase is available.
            if (full || !StoreController.Instance.CheckIapState())
            {
                return;
            }
            else
            {
                EventBuy(_storeItemData);
            }
            StoreController.Instance.BtnTapSfx.Play();
        }
    }

	void OnEnable()
	{
		if (_storeItemData != null) 
		{
			UpdateItem ();
		}
	}

	public void UpdateItem()
	{
		if (_priceInfo != null) 
        {
			_priceInfo.Text = _storeItemData.IapCost.PriceString();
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
					// Only the first matching remote entry is applied; its cost and symbol are
					// then shown through UpdateItem.
					_storeItemData.IapCost._cost = validIAP._cost;
					_storeItemData.IapCost._symbol = validIAP._currencySymbol;
					UpdateItem();
					break;
				}
			}
		}
	}

	private void EventNetworkePopUp()
	{
		WindowManager.Instance.CloseAllWindows();
	}
    
}
