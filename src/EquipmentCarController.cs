/*
 * Builds and runs a garage screen where the player swipes or taps through the store's visible
 * vehicles as a carousel of cards. Init builds one card per vehicle and opens the carousel on the
 * equipped one. After that, taps on the arrow buttons and swipe gestures read in Update move the
 * carousel. Each move equips the newly shown vehicle if the player owns it and refreshes the
 * attribute and arrow indicators. The same component runs a two-step tutorial tip sequence and a
 * badge showing how many power-up purchases the player can currently afford. Init must run before
 * any of this, and its state is guarded by _initialized.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EquipmentCarController : MonoBehaviour, IInputInterface
{
	public GameObject _vehicleInfoPrefab;
	public Transform _listTransform;
	public GameObject _itemCardPrefab;
	
	public UIButton _btnPowerUp;
	public UIButton _btnMoreGold;
	public SpriteText _validPowerUpItemNumber;
	public SpriteRoot _vailidPowerCircle;
	
	public GameObject _switchCarIndicatorUpActive;
	public GameObject _switchCarIndicatorUpDisable;
	public GameObject _switchCarIndicatorDownActive;
	public GameObject _switchCarIndicatorDownDisable;
	
	private UIButton _btnIndicatorUp;
	private UIButton _btnIndicatorDown;
	
	private bool _initialized = false;
	
	public CarAtributeIndicatorController _carIndicator;
	
	private PlayerProfile _playerProfile;
	private UIPanelManager _panelManager;
	private IEnumerable<StoreData> _storeCarItemList;
	private BuyHelper _buyHelper;
	
	/// <summary>
	/// These three lists run in parallel, in store order, so list position equals the "equipment
	/// index" used throughout; panel indices run the opposite way.
	/// </summary>
	private List<ItemData> _carItemData = new List<ItemData>();
	private List<Transform> _carItemList = new List<Transform>();
	private List<VehicleItemInfoController> _vehicleInfoList = new List<VehicleItemInfoController>();
	
	/// <summary>
	/// Holds the latest gesture handed in through setGestureData until HandleGesture consumes it on
	/// the next Update.
	/// </summary>
	private Gesture.GestureData _userGesture = new Gesture.GestureData(Gesture.Direction.None, 0);
	
	private bool _isTutorialBeginSlide = false;
	private bool _isTutorialBeginSlot = false;
	
	private bool _pressed = false;
	
	public GameObject _slotTip;
	public GameObject _slideTip;
	/// <summary>
	/// Accumulates frame time for the half-second blink of the down arrow during the slide tip.
	/// </summary>
	private float _flickerTimer;
	
	private void Awake()
	{
		// The buttons call their target by method name string, so renaming GoToSkillStore,
		// GoToIAPStore, MoveForward or MoveBack needs these strings changed too.
		if(_btnPowerUp != null && StoreController.Instance != null)
		{
			_btnPowerUp.scriptWithMethodToInvoke = StoreController.Instance;
			_btnPowerUp.methodToInvoke = "GoToSkillStore";
		}
		
		if(_btnMoreGold != null && StoreController.Instance != null)
		{
			_btnMoreGold.scriptWithMethodToInvoke = StoreController.Instance;
			_btnMoreGold.methodToInvoke = "GoToIAPStore";
		}
		
		if(_switchCarIndicatorUpActive != null)
		{
			_btnIndicatorUp = _switchCarIndicatorUpActive.GetComponent<UIButton>();
			_btnIndicatorUp.scriptWithMethodToInvoke = this;
			_btnIndicatorUp.methodToInvoke = "MoveForward";
		}
		
		if(_switchCarIndicatorDownActive != null)
		{
			_btnIndicatorDown = _switchCarIndicatorDownActive.GetComponent<UIButton>();
			_btnIndicatorDown.scriptWithMethodToInvoke = this;
			_btnIndicatorDown.methodToInvoke = "MoveBack";
		}
		
		// _panelManager is needed by CreateVehicleList, so Awake has to run before Init.
		_panelManager = _listTransform.gameObject.GetComponent<UIPanelManager>();
	}
	
	private void OnEnable()
	{
		// Before Init there is no profile or card list, so refreshing is skipped; after Init every
		// re-enable resyncs indicators and the badge and hides any leftover tutorial tips.
		if(_initialized)
		{
			UpdateShowEquipmentState();
			UpdateVehicleInfoState();
			_carIndicator.SetIndicator(_playerProfile.GetEquippedVehicle());
			UpdateSwitchCarIndicator();
			UpdateValidPowerUpItemNumber();
			_slideTip.SetActiveRecursively(false);
			_slotTip.SetActiveRecursively(false);
		}
	}
	
	private void OnDestroy()
	{
		if(_buyHelper != null)
		{
			_buyHelper.EventOnBuySuccess -= OnBuyBulletSuccess;
		}
	}
	
	private void Update()
	{
		HandleGesture();
		
		// While a tip is showing, the first touch that ends closes it; the slot tip takes
		// priority, and closing it may open the slide tip.
		if(_isTutorialBeginSlot || _isTutorialBeginSlide)
		{
			if(Input.touchCount > 0)
			{
				Touch touch = Input.touches[0];
				if(touch.phase == TouchPhase.Ended)
				{
					if(_isTutorialBeginSlot)
						CloseTutorialSlot();
					else if(_isTutorialBeginSlide)
						CloseTutorialSlide();
				}
			}
			
			if(_isTutorialBeginSlide)
			{
				_flickerTimer += Time.deltaTime;
				if(_flickerTimer >= 0.5f)
				{
					// Toggles the down arrow on and off every 0.5 s; CloseTutorialSlide later
					// restores the arrows through UpdateSwitchCarIndicator.
					_switchCarIndicatorDownActive.SetActiveRecursively(!_switchCarIndicatorDownActive.active);
					_flickerTimer = 0;
				}
			}
		}
	}
	
	public void Init(PlayerProfile playerProfile, StoreDatabase storeDatabase)
	{
		// A null profile leaves the controller uninitialized, so every guarded method stays a
		// no-op.
		if(playerProfile != null)
		{
			_playerProfile = playerProfile;
			
			// The query is deferred, so each later Count() or foreach reruns it against
			// storeDatabase; the index arithmetic elsewhere assumes that count matches the cards
			// built here.
			_storeCarItemList = from i in storeDatabase
						   where i.VisibleOnStore && ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.Vehicle
						   orderby i.Order
						   select i;
			
			_buyHelper = new BuyHelper(_playerProfile);
			_buyHelper.EventOnBuySuccess += OnBuyBulletSuccess;
			
			CreateVehicleList();
			_carIndicator.InitIndicator(_playerProfile.GetEquippedVehicle());
			
			_initialized = true;
			UpdateShowEquipmentState();
			UpdateValidPowerUpItemNumber();
		}
	}
	
	public void CreateVehicleList()
	{
		if(_storeCarItemList != null)
		{
			int i = 0, selectedIndex = 0;
			foreach(StoreData storeItemData in _storeCarItemList)
			{
				// If no visible vehicle matches the equipped one, selectedIndex stays 0 and the
				// carousel opens on the first card.
				if(storeItemData.ItemData.Id == _playerProfile.GetEquippedVehicle().Id)
				{
					selectedIndex = i;
				}
				
				GameObject itemCard = Instantiate(_itemCardPrefab) as GameObject;
				UIPanel itemPanel = itemCard.GetComponent<UIPanel>();				 
				// Panel indices are reversed relative to store order: with 4 vehicles, store item
				// 0 gets panel index 3 and item 3 gets panel index 0. Everywhere else, equipment
				// index = Count - 1 - panel index.
				itemPanel.index = _storeCarItemList.Count() - 1 - i;
				
				GameObject thumbImage = Instantiate(storeItemData.ItemData.ThumbImagePrefab) as GameObject;
				Transform anchorTransform= itemCard.transform.FindChild("anchor");
				
				if(anchorTransform != null)
				{
					Utils.SetParent(thumbImage.transform, anchorTransform);
				}
				
				Utils.SetParent(itemCard.transform, _listTransform);
				// Cards start at z 500; the panel manager brings the selected one into view below.
				itemCard.transform.localPosition = new Vector3(0, 0, 500);
				
				GameObject vehicleInfo = Instantiate(_vehicleInfoPrefab) as GameObject;
				VehicleItemInfoController infoController = vehicleInfo.GetComponent<VehicleItemInfoController>();
				infoController.InitVehicleInfoPanel(_playerProfile, storeItemData);
				Utils.SetParent(vehicleInfo.transform, itemCard.transform);
				
				vehicleInfo.transform.localPosition = new Vector3(0, 0, -1);
				_vehicleInfoList.Add(infoController);
				
				_carItemList.Add(itemCard.transform);
				
				_panelManager.AddChild(itemCard);
				_carItemData.Add(storeItemData.ItemData);
				i++;
			}
			// The selected card is shown at once without animation; its two neighbours are then
			// set up by hand to look like the resting state after a transition.
			_panelManager.BringInImmediate(_carItemList[selectedIndex].GetComponent<UIPanel>(), UIPanelManager.MENU_DIRECTION.Forwards);
			if(selectedIndex - 1 >= 0)
			{
				UIPanel panel = _carItemList[selectedIndex - 1].GetComponent<UIPanel>();
				// The neighbour scale comes from the x of the second anim parameter of the panel's
				// first transition. Its position is taken from transition 0 for the lower-index
				// side and transition 1 for the higher-index side, and it is drawn at half alpha.
				float scale = panel.Transitions.list[0].animParams[1].vec.x;
				_carItemList[selectedIndex - 1].transform.localScale = new Vector3(scale, scale, scale);
				_carItemList[selectedIndex - 1].transform.localPosition = panel.Transitions.list[0].animParams[0].vec;
				SimpleSprite spr = _carItemList[selectedIndex - 1].GetComponentInChildren<SimpleSprite>();
				if(spr != null)
					spr.Color = new Color(1, 1, 1, 0.5f);
				// Cards more than one step away are collapsed to zero scale so only the selected
				// card and its immediate neighbours are visible.
				for(int idx = 0; idx < selectedIndex - 1; idx++)
				{
					_carItemList[idx].transform.localScale = new Vector3(0f, 0f, 0f);
					_carItemList[idx].transform.localPosition = panel.Transitions.list[0].animParams[0].vec;	
				}
			}
			if(selectedIndex + 1 < _carItemList.Count)
			{
				UIPanel panel = _carItemList[selectedIndex + 1].GetComponent<UIPanel>();
				float scale = panel.Transitions.list[0].animParams[1].vec.x;
				_carItemList[selectedIndex + 1].transform.localScale = new Vector3(scale, scale, scale);
				_carItemList[selectedIndex + 1].transform.localPosition = panel.Transitions.list[1].animParams[0].vec;
				SimpleSprite spr = _carItemList[selectedIndex + 1].GetComponentInChildren<SimpleSprite>();
				if(spr != null)
					spr.Color = new Color(1, 1, 1, 0.5f);
				for(int idx = selectedIndex + 2; idx < _carItemList.Count; idx++)
				{
					_carItemList[idx].transform.localScale = new Vector3(0f, 0f, 0f);
					_carItemList[idx].transform.localPosition = panel.Transitions.list[1].animParams[0].vec;
				}
			
			}
			
			UpdateSwitchCarIndicatorInternal(selectedIndex);
		}
	}
	
	public void UpdateVehicleInfoState()
	{
		foreach(VehicleItemInfoController vehicleInfo in _vehicleInfoList)
		{
			vehicleInfo.UpdateVehicleInfo();
		}
	}
	
	public void UpdateSwitchCarIndicator()
	{
		if(_initialized)
		{
			// Converts the panel manager's current panel back to an equipment index, e.g. 4
			// vehicles and panel 1 gives equipment index 2.
			int currentPanelIndex = _panelManager.CurrentPanel.index;
			int equipmentIndex = _storeCarItemList.Count() - 1 - currentPanelIndex;
			UpdateSwitchCarIndicatorInternal(equipmentIndex);
		}
	}
			
	private void UpdateSwitchCarIndicatorInternal(int carIndex)
	{
		// At equipment index 0 only the down arrow (MoveBack) is shown. At the last index only the
		// up arrow (MoveForward) is shown. In between both are shown. The disabled variants are
		// hidden in every case.
		int upIndex = carIndex + 1;
		int downIndex = carIndex - 1;
		if(downIndex < 0)
		{
			_switchCarIndicatorUpActive.SetActiveRecursively(false);
			_switchCarIndicatorUpDisable.SetActiveRecursively(false);
			_switchCarIndicatorDownActive.SetActiveRecursively(true);
			_switchCarIndicatorDownDisable.SetActiveRecursively(false);		
		}
		else if(upIndex > _storeCarItemList.Count() - 1)
		{
			_switchCarIndicatorUpActive.SetActiveRecursively(true);
			_switchCarIndicatorUpDisable.SetActiveRecursively(false);
			_switchCarIndicatorDownActive.SetActiveRecursively(false);
			_switchCarIndicatorDownDisable.SetActiveRecursively(false);
		}
		else
		{
			_switchCarIndicatorUpActive.SetActiveRecursively(true);
			_switchCarIndicatorUpDisable.SetActiveRecursively(false);
			_switchCarIndicatorDownActive.SetActiveRecursively(true);
			_switchCarIndicatorDownDisable.SetActiveRecursively(false);
		}
	}
			
	public void UpdateShowEquipmentState()
	{
	}
	
	private void SetShowEquipmentWeapon1(ItemData item)
	{
	}
	
	private void SetShowEquipmentWeapon2(ItemData item)
	{
	}
	
	public void UpdateWeaponBulletState()
	{
	}
	
	private void SetShowEquipmentInternal(ItemData item, ref GameObject equipment, Transform equipmentAnchor)
	{
	}
	
	private void SetShowItem1(ItemData item)
	{
	}
	
	private void SetShowItem2(ItemData item)
	{
	}
	
	public void UpdateIndicatorState()
	{
		if(_initialized)
		{
			_carIndicator.SetIndicator(_playerProfile.GetEquippedVehicle());
		}
	}
	
	private void StartForwardTransition()
	{
		// Moving forward lowers the equipment index by one. The delegate goes on the card that is
		// about to become current so that its own neighbour can be resized when its transition
		// fires.
		int currentPanelIndex = _panelManager.CurrentPanel.index;
		int equipmentIndex = _storeCarItemList.Count() - 1 - currentPanelIndex;
		if(equipmentIndex - 1 >= 0)
		{
			_carItemList[equipmentIndex - 1].GetComponent<UIPanel>().AddTempTransitionDelegate(SetForwardTransitionSize);
		}
	}
	
	/// <summary>
	/// Receives the panel that becomes current, e.g. 4 vehicles and panel index 2 give equipment
	/// index 1. Card 0 is then given neighbour scale, and cards 3 and above are collapsed, so only
	/// the new current card and its neighbours stay visible.
	/// </summary>
	private void SetForwardTransitionSize(UIPanelBase panel, EZTransition transition)
	{
		int currentPanelIndex = panel.index;
		int equipmentIndex = _storeCarItemList.Count() - 1 - currentPanelIndex;
		if(equipmentIndex - 1 >= 0)
		{
			float scale = panel.Transitions.list[0].animParams[1].vec.x;
			_carItemList[equipmentIndex - 1].transform.localScale = new Vector3(scale, scale, scale);
			for(int idx = 0; idx < equipmentIndex - 1; idx++)
			{
				_carItemList[idx].transform.localScale = new Vector3(0f, 0f, 0f);
			}
		}
		
		for(int idx = equipmentIndex + 2; idx < _storeCarItemList.Count(); idx++)
		{
			_carItemList[idx].transform.localScale = new Vector3(0f, 0f, 0f);
		}
	}
	
	private void StartBackTransition()
	{
		int currentPanelIndex = _panelManager.CurrentPanel.index;
		int equipmentIndex = _storeCarItemList.Count() - 1 - currentPanelIndex;
		// Mirror of StartForwardTransition: moving back raises the equipment index, so the
		// delegate goes on card equipmentIndex + 1.
		if(equipmentIndex + 1 <= _storeCarItemList.Count() - 1)
		{
			_carItemList[equipmentIndex + 1].GetComponent<UIPanel>().AddTempTransitionDelegate(SetBackTransitionSize);
		}
	}
	
	/// <summary>
	/// Mirror of SetForwardTransitionSize: the higher-index neighbour gets the neighbour scale, and
	/// cards further away on both sides are collapsed to zero.
	/// </summary>
	private void SetBackTransitionSize(UIPanelBase panel, EZTransition transition)
	{
		int currentPanelIndex = panel.index;
		int equipmentIndex = _storeCarItemList.Count() - 1 - currentPanelIndex;
		if(equipmentIndex + 1 <= _storeCarItemList.Count() - 1)
		{
			float scale = panel.Transitions.list[0].animParams[1].vec.x;
			_carItemList[equipmentIndex + 1].transform.localScale = new Vector3(scale, scale, scale);
			for(int idx = equipmentIndex + 2; idx < _storeCarItemList.Count(); idx++)
			{
				_carItemList[idx].transform.localScale = new Vector3(0f, 0f, 0f);
			}
		}
		
		for(int idx = 0; idx < equipmentIndex - 1; idx++)
		{
			_carItemList[idx].transform.localScale = new Vector3(0f, 0f, 0f);
		}
	}
	
	//GUI Event Handler
	private void MoveForward()
	{
		if(_initialized)
		{
			// Input during a running transition is dropped rather than queued, which keeps the
			// panel index and the card scaling in step.
			if(_panelManager.CurrentPanel.IsTransitioning)
			{
				return;
			}
			
			int currentPanelIndex = _panelManager.CurrentPanel.index;
			currentPanelIndex += 1;
			
			// Forward means panel index + 1, which must stay below the card count. E.g. 4 vehicles
			// at panel 1 go to panel 2, which is equipment index 1.
			if(currentPanelIndex < _carItemData.Count)
			{
				int equipmentIndex = _storeCarItemList.Count() - 1 - currentPanelIndex;
				// Unowned vehicles are still shown and their attributes indicated, but the
				// equipped vehicle only changes when the inventory holds at least one.
				if(_playerProfile.PlayerInventory.GetItemAmount(_carItemData[equipmentIndex]) != 0)
				{
					_playerProfile.EquipItemVehicle(_carItemData[equipmentIndex]);
				}
				
				// The transition delegate has to be registered before the panel manager starts the
				// move.
				StartForwardTransition();
				_panelManager.MoveForward();
				_carIndicator.SetIndicator(_carItemData[equipmentIndex] as VehicleData);
				UpdateSwitchCarIndicatorInternal(equipmentIndex);
				StoreController.Instance.ItemSlideSfx.Play();
			}
		}
	}
	
	private void MoveBack()
	{
		if(_initialized)
		{
			if(_panelManager.CurrentPanel.IsTransitioning)
			{
				return;
			}
			
			int currentPanelIndex = _panelManager.CurrentPanel.index;
			currentPanelIndex -= 1;
			
			// Back means panel index - 1, which must not drop below 0; e.g. at panel 0 with 4
			// vehicles (equipment index 3) nothing happens.
			if(currentPanelIndex >= 0)
			{
				int equipmentIndex = _storeCarItemList.Count() - 1 - currentPanelIndex;
				if(_playerProfile.PlayerInventory.GetItemAmount(_carItemData[equipmentIndex]) != 0)
				{
					_playerProfile.EquipItemVehicle(_carItemData[equipmentIndex]);
				}
				
				StartBackTransition();
				_panelManager.MoveBack();
				_carIndicator.SetIndicator(_carItemData[equipmentIndex] as VehicleData);
				UpdateSwitchCarIndicatorInternal(equipmentIndex);
				StoreController.Instance.ItemSlideSfx.Play();
			}
		}
	}
	
	
	public void OnEquipmentItemInput(ref POINTER_INFO inf)
	{
	}
	
	public void OnEquipmentWeaponInput(ref POINTER_INFO inf)
	{
	}
	
	public void OnBuyBulletSuccess()
	{
		UpdateWeaponBulletState();
	}
	
	public void OnRefillWeapon1Input(ref POINTER_INFO inf)
	{
		if(inf.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
		}
	}
	
	public void OnRefillWeapon2Input(ref POINTER_INFO inf)
	{
		
	}
	
	//Tutorial
	public void StartTutorialSlot()
	{
		// The tip closes on the next finished touch, seen in Update, or after 5 s, whichever comes
		// first; the flag check in CloseTutorialSlot makes the second close a no-op.
		_isTutorialBeginSlot = true;
		_slotTip.SetActiveRecursively(true);
		StartCoroutine(DelayedCloseTutorialSlot(5f));
	}
	
	private void CloseTutorialSlot()
	{
		if(_isTutorialBeginSlot)
		{
			_isTutorialBeginSlot = false;
			_slotTip.SetActiveRecursively(false);
			// Marks the slot tip as done, then chains into the slide tip unless that was finished
			// earlier.
			TutorialManager.Instance.FinishedEquipmentSlotTip = true;
			if(!TutorialManager.Instance.FinishedSlideTip)
				StartTutorialSlide();
		}
	}
	
	public void StartTutorialSlide()
	{
		_isTutorialBeginSlide = true;
		_slideTip.SetActiveRecursively(true);
		StartCoroutine(DelayedCloseTutorialSlide(5f));
	}
	
	private void CloseTutorialSlide()
	{
		if(_isTutorialBeginSlide)
		{
			_isTutorialBeginSlide = false;
			_slideTip.SetActiveRecursively(false);
			TutorialManager.Instance.FinishedSlideTip = true;
			// Resets the arrow visibility, because the blink in Update may have left the down
			// arrow hidden, and then saves the game so the finished tip stays recorded.
			UpdateSwitchCarIndicator();
			Game.Instance.Save();
		}
	}
	
	public void InitGarageTutorial()
	{
		// Without a tutorial manager both tips keep whatever visibility they already had.
		if(TutorialManager.Instance == null)
			return;
		
		if(!TutorialManager.Instance.FinishedEquipmentSlotTip)
		{
			_slideTip.SetActiveRecursively(false);
			StartTutorialSlot();
		}
		else
		{
			_slideTip.SetActiveRecursively(false);
			_slotTip.SetActiveRecursively(false);
		}
	}
	
	public void UpdateValidPowerUpItemNumber()
	{
		int validPowerUpItemNumber = GetValidPowerUpItemNumber();
		// The badge number and its circle are hidden together when nothing is affordable, so a
		// zero is never shown.
		if(validPowerUpItemNumber > 0)
		{
			_validPowerUpItemNumber.Hide(false);
			_vailidPowerCircle.Hide(false);

			_validPowerUpItemNumber.Text = validPowerUpItemNumber.ToString();
		}
		else
		{
			_validPowerUpItemNumber.Hide(true);
			_vailidPowerCircle.Hide(true);
		}
	}
	
	private int GetValidPowerUpItemNumber()
	{
		// Counts store entries that are visible power-up or consumable types and whose next
		// purchase the player's current currency covers; the orderby does not change the count.
		IEnumerable<StoreData> storeDatas = from i in Game.Instance.StoreDatabase 
						                    where i.VisibleOnStore && (
														  ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.InCarUpdata || 
														  ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.OnCarUpdate || 
														  ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.NitrogenUpdate || 
						 								  ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.ShockUpdate || 
		                                                  ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.SCBagUpdate ||                
		                                                  ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.RepairKitUpdate ||
		                                                  ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.Consumption)
						                    orderby i.Order
						                    select i;
		
		int result = 0;
		int playerMoney = Game.Instance.PlayerProfile.CurrentCurrency;
		foreach(StoreData storeData in storeDatas)
		{
			if(ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.NitrogenUpdate)
			{
				int currentLevel = _playerProfile.NitrogenLevel;
				ItemNitrogenUpdate updateItem = storeData.ItemData as ItemNitrogenUpdate;
				// UpdateData is indexed by current level, so a purchase exists only while level <=
				// Length - 1. E.g. with 5 entries, level 4 uses entry 4, and level 5 is maxed and
				// never counted.
				if(updateItem.UpdateData.Length - 1 >= currentLevel && playerMoney >= updateItem.UpdateData[currentLevel].UpdateCostData.BuyCost.Currency)
				{
					result += 1;
				}
			}
			else if(ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.ShockUpdate)
			{
				int currentLevel = _playerProfile.ShockLevel;
				ItemShockUpdate updateItem = storeData.ItemData as ItemShockUpdate;
				if(updateItem.UpdateData.Length - 1 >= currentLevel && playerMoney >= updateItem.UpdateData[currentLevel].UpdateCostData.BuyCost.Currency)
				{
					result += 1;
				}
			}
			else if(ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.OnCarUpdate)
			{
				int currentLevel = _playerProfile.OnCarWeaponLevel;
				ItemOnCarWeaponUpdate updateItem = storeData.ItemData as ItemOnCarWeaponUpdate;
				if(updateItem.UpdateData.Length - 1 >= currentLevel && playerMoney >= updateItem.UpdateData[currentLevel].UpdateCostData.BuyCost.Currency)
				{
					result += 1;
				}
			}
			else if(ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.InCarUpdata)
			{
				int currentLevel = _playerProfile.InCarWeaponLevel;
				ItemInCarWeaponUpdate updateItem = storeData.ItemData as ItemInCarWeaponUpdate;
				if(updateItem.UpdateData.Length - 1 >= currentLevel && playerMoney >= updateItem.UpdateData[currentLevel].UpdateCostData.BuyCost.Currency)
				{
					result += 1;
				}
			}
			else if(ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.SCBagUpdate)
			{
				Requirements.CheckResult requirementResult = CheckRequirements(storeData.Requirements);
				// SC bag and repair kit upgrades count only if the star requirement is met or the
				// item is already in the inventory, and then on the same level and cost test as
				// the others.
				if(requirementResult == Requirements.CheckResult.Success || Game.Instance.PlayerProfile.PlayerInventory.GetItemAmount(storeData.ItemData) > 0)
				{
					int currentLevel = Game.Instance.PlayerProfile.SCBagLevel;
					ItemSCBagUpdate updateItem = storeData.ItemData as ItemSCBagUpdate;
					if(updateItem.UpdateData.Length - 1 >= currentLevel && playerMoney >= updateItem.UpdateData[currentLevel].UpdateCostData.BuyCost.Currency)
					{
						result += 1;
					}
				}
			}
			else if(ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.RepairKitUpdate)
			{
				Requirements.CheckResult requirementResult = CheckRequirements(storeData.Requirements);
				if(requirementResult == Requirements.CheckResult.Success || Game.Instance.PlayerProfile.PlayerInventory.GetItemAmount(storeData.ItemData) > 0)
				{
					int currentLevel = Game.Instance.PlayerProfile.RepairKitLevel;
					ItemRepairKitUpdate updateItem = storeData.ItemData as ItemRepairKitUpdate;
					if(updateItem.UpdateData.Length - 1 >= currentLevel && playerMoney >= updateItem.UpdateData[currentLevel].UpdateCostData.BuyCost.Currency)
					{
						result += 1;
					}
				}
			}
			else if(ItemData.GetItemType(storeData.ItemData) == ItemData.ItemTypes.Consumption)
			{
				// Consumables have no levels, so they are compared against the store entry's own
				// buy cost.
				if(playerMoney >= storeData.BuyCost.Currency)
				{
					result += 1;
				}
			}
		}
		return result;
	}
	
	//check level requirement
	private Requirements.CheckResult CheckRequirements(Requirements req)
	{
		// The result is built as flags starting from Success. Only the star count is checked here,
		// e.g. a requirement of 3 stars with 2 earned adds FailedMinimumStar.
		Requirements.CheckResult result = Requirements.CheckResult.Success;
		
		if(req.NumberOfStar > Game.Instance.PlayerProfile.CurrentStar)
		{
			result |= Requirements.CheckResult.FailedMinimumStar;
		}
		
		return result;
	}
	
	//times utility
	private IEnumerator DelayedCloseTutorialSlot(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		CloseTutorialSlot();
	}
	
	private IEnumerator DelayedCloseTutorialSlide(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		CloseTutorialSlide();
	}
	
	public void setGestureData(Gesture.GestureData data)
	{
		// Overwrites any gesture not yet handled, so only the latest gesture before the next
		// Update is acted on.
		_userGesture = data;
	}
	
	private void HandleGesture()
	{
		// The goal is to avoid gesture stacking when we do swipe during thank you/transactions/store pop ups
		if((StoreController.Instance == null )|| (WindowManager.Instance == null))
			return;
		// While the unlock menu or a window is open, the pending gesture is thrown away instead of
		// kept, so it cannot fire once the popup closes.
		if(StoreController.Instance._unlockPanelController.IsMenuOpen || WindowManager.Instance.IsShowing())
		{
			_userGesture.direction = Gesture.Direction.None;
			return;
		}
		
		// Rightward swipes, including diagonals, move forward (lower equipment index), and
		// leftward swipes move back, matching the arrow buttons.
		if(_userGesture.direction == Gesture.Direction.Right || _userGesture.direction == Gesture.Direction.UpRight || _userGesture.direction == Gesture.Direction.DownRight)
		{
			MoveForward();
		}
		else if(_userGesture.direction == Gesture.Direction.Left || _userGesture.direction == Gesture.Direction.UpLeft || _userGesture.direction == Gesture.Direction.DownLeft)
		{
			MoveBack();
		}
		// Each gesture is consumed once; without this reset a single swipe would move the carousel
		// again every frame after its transition ends.
		_userGesture.direction = Gesture.Direction.None;
	}
}
