/*
 * Runs a store page where weapons appear as a stack of cards that the player turns through by
 * swiping or with arrow buttons, and where the shown weapon can be bought, inspected or equipped
 * into one of two slots, and the equipped weapons refilled. Init filters the store data to visible
 * weapons sorted by Order, and CreateWeaponSlideList builds one card panel per weapon into four
 * lists that share one index, the list position. Panel indices run the other way (panel index =
 * count - 1 - list position), so most methods convert between the two. A turn goes through
 * MoveForward or MoveBack, which set buttons and register a resize callback before the
 * UIPanelManager animates; the callback trims the neighbouring cards and continues a multi-page
 * chain counted in _pageTurningTime. Purchases go through a BuyHelper made in Init, whose success
 * event refreshes the info panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Gesture input arrives through setGestureData from the IInputInterface side and is consumed once
/// per frame in Update.
/// </summary>
public class EquipmentWeaponController : MonoBehaviour, IInputInterface {

    #region Serialized

    /// <summary>
    /// Instantiated once per weapon and parented inside that weapon's card, so it moves and scales
    /// with the card.
    /// </summary>
    public GameObject _weaponInfoPrefab;
    public UIScrollList _weaponlist;
    /// <summary>
    /// Parent of every card panel; it must carry the UIPanelManager that Awake reads.
    /// </summary>
    public Transform _listTransform;
    /// <summary>
    /// Must carry a UIPanel, whose index is set from the list position when the card is built.
    /// </summary>
    public GameObject _itemCardPrefab;

    public GameObject _equipmentItemCardPrefab;
    public GameObject _weaponCardPrefab;

    public UIButton _btnBack;
    #endregion
    #region Other Properties
    private PlayerProfile _playerProfile;
    /// <summary>
    /// Becomes true only when Init gets a non-null store database; turning, the indicator and the
    /// equip panel all do nothing until then.
    /// </summary>
    private bool _initialized = false;
    private UIPanelManager _panelManager;

    #endregion

    public UIScrollList ScrollListWeapon
    {
        get { return _weaponlist; }
    }

    #region Behaviour

    /// <summary>
    /// Refreshes cards, info and the indicator from the profile each time this is shown, and drops
    /// a page-turn chain that hiding the page stopped. Before Init the lists are empty, and
    /// _initialized skips the indicator update.
    /// </summary>
    private void OnEnable()
    {
        _pageTurningTime = 0;
        UpdateWeaponInfoState();
        UpdateAllWeaponItemState();
        UpdateSwitchWeaponIndicator();
    }

    /// <summary>
    /// The helper keeps a reference to OnBuyBulletSuccess, so it is removed here.
    /// </summary>
    private void OnDestroy()
    {
        if (_buyHelper != null)
        {
            _buyHelper.EventOnBuySuccess -= OnBuyBulletSuccess;
        }
    }



    private void Awake()
    {
        // These buttons call their method by name on the given script, so renaming a target method
        // breaks the button without a compile error.
        _btnBack.scriptWithMethodToInvoke = StoreController.Instance;
        _btnBack.methodToInvoke = "GoToGarage";

        _btnCloseButton.scriptWithMethodToInvoke = this;
        _btnCloseButton.methodToInvoke = "CloseSwitchWeaponPanel";

        _btnRefillAll.scriptWithMethodToInvoke = this;
        _btnRefillAll.methodToInvoke = "RefillPlayerEquippedWeapon";

        // Both slot objects must carry a CurrentEquippedItemHandle; its change button equips the
        // shown card into that slot.
        CurrentEquippedItemHandle equipment1 = _weaponItem1.GetComponent<CurrentEquippedItemHandle>();
        equipment1.BtnChange.scriptWithMethodToInvoke = this;
        equipment1.BtnChange.methodToInvoke = "ReplaceEquippedItemOne";

        CurrentEquippedItemHandle equipment2 = _weaponItem2.GetComponent<CurrentEquippedItemHandle>();
        equipment2.BtnChange.scriptWithMethodToInvoke = this;
        equipment2.BtnChange.methodToInvoke = "ReplaceEquippedItemTwo";

        // init switch weapon indicator
        if (_switchIndicatorUpActive != null)
        {
            // The Up button turns forward (toward list position 0) and the Down button turns back.
            _btnIndicatorUp = _switchIndicatorUpActive.GetComponent<UIButton>();
            _btnIndicatorUp.scriptWithMethodToInvoke = this;
            _btnIndicatorUp.methodToInvoke = "MoveForward";
        }

        if (_switchIndicatorDownActive != null)
        {
            _btnIndicatorDown = _switchIndicatorDownActive.GetComponent<UIButton>();
            _btnIndicatorDown.scriptWithMethodToInvoke = this;
            _btnIndicatorDown.methodToInvoke = "MoveBack";
        }

        // CreateWeaponSlideList and every turn use this manager, so Init must run after Awake.
        _panelManager = _listTransform.gameObject.GetComponent<UIPanelManager>();
    }

    private void Update()
    {
        HandleGesture();
    }

    /// <summary>
    /// UpdateSwitchIndicatorInternal toggles these four objects; all must be assigned once turning
    /// starts.
    /// </summary>
    public GameObject _switchIndicatorUpActive;
    public GameObject _switchIndicatorUpDisable;
    public GameObject _switchIndicatorDownActive;
    public GameObject _switchIndicatorDownDisable;

    private UIButton _btnIndicatorUp;
    private UIButton _btnIndicatorDown;

    public WeaponDetailController _weaponDetailController;

    public UIPanel _switchWeaponPanel;
    public UIButton _btnCloseButton;

    public UIButton _btnRefillAll;
    public SpriteText _refillAllPrice;

    public GameObject _weaponItem1;

    public GameObject _weaponItem2;

    /// <summary>
    /// Starts with no direction; HandleGesture clears direction and speed every frame, so each
    /// stored gesture acts at most once.
    /// </summary>
    private Gesture.GestureData _userGesture = new Gesture.GestureData(Gesture.Direction.None, 0);

    /// <summary>
    /// Without a profile no BuyHelper exists; without a store database nothing is built and
    /// _initialized stays false.
    /// </summary>
    public void Init(PlayerProfile playerProfile, StoreDatabase storeDatabase)
    {
        _playerProfile = playerProfile;
        if (_playerProfile != null)
        {
            _buyHelper = new BuyHelper(_playerProfile);
            _buyHelper.EventOnBuySuccess += OnBuyBulletSuccess;
        }
        if (storeDatabase != null)
        {
            // A deferred LINQ query, so each Count() re-runs the filter and sort; the index math
            // assumes it still yields as many items as _weaponPanelList holds.
            _storeWeaponItemList = storeDatabase.Where(i => i.VisibleOnStore && ItemData.GetItemType(i.ItemData) == ItemData.ItemTypes.Weapon).OrderBy(i => i.Order);
            _initialized = true;
            // Cards are appended and the lists are never cleared, so a second call would add a
            // second set.
            CreateWeaponSlideList();
        }
    }
    /// <summary>
    /// For three weapons the loop gives list positions 0, 1, 2 the panel indices 2, 1, 0, so list
    /// position 0 starts as the highest panel index.
    /// </summary>
    private void CreateWeaponSlideList()
    {
        if (_storeWeaponItemList != null)
        {
            int i = 0;
            foreach (StoreData itemData in _storeWeaponItemList)
            {
                GameObject itemCard = Instantiate(_itemCardPrefab) as GameObject;

                UIPanel panel = itemCard.GetComponent<UIPanel>();
                panel.index = (_storeWeaponItemList.Count() - 1 - i);

                GameObject weaponCardItem = Instantiate(_weaponCardPrefab) as GameObject;
                ItemWeaponCardController weaponController = weaponCardItem.GetComponent<ItemWeaponCardController>();
                weaponController.FillData(itemData, _playerProfile);
                weaponController.EventDetail = ShowWeaponDetail;
                weaponController.EventBuy = BuyItem;
                weaponController.EventEquip = EquipWeapon;

                // Nesting is card panel > weapon card > info panel; the panel is what the manager
                // moves, and the weapon card is what gets tinted and has its buttons toggled.
                Utils.SetParent(weaponCardItem, itemCard.transform);

                _weaponCardItems.Add(weaponCardItem);

                Utils.SetParent(itemCard, _listTransform);

                itemCard.transform.localPosition = new Vector3(0, 0, 500);


                GameObject weaponInfo = Instantiate(_weaponInfoPrefab) as GameObject;
                WeaponItemInfoController weaponInfoController = weaponInfo.GetComponent<WeaponItemInfoController>();

                weaponInfoController.InitWeaponInfoPanel(_playerProfile, itemData);
                Utils.SetParent(weaponInfo.transform, weaponCardItem.transform);
                weaponInfo.transform.localPosition = new Vector3(0, 0, -20);

                _weaponInfoList.Add(weaponInfoController);

                _weaponPanelList.Add(itemCard.transform);

                // Registering with the manager is what lets MoveForward and MoveBack reach this
                // panel by index.
                _panelManager.AddChild(itemCard);

                _weaponItemList.Add(itemData.ItemData);

                i++;
            }

            int defaultListPosition = 0;

            // List position 0 (panel index count - 1) is shown at once without animation; from
            // there only MoveBack can turn.
            _panelManager.BringInImmediate(_weaponPanelList[defaultListPosition].GetComponent<UIPanel>(), UIPanelManager.MENU_DIRECTION.Forwards);

            // init prev panel alpha & scale
            if (defaultListPosition - 1 >= 0)
            {
                // Cards in front of the start position take the pose stored in the first
                // transition: its first parameter as position, the x of its second as uniform
                // scale, its third as tint.
                UIPanel forwardPanel = _weaponPanelList[defaultListPosition - 1].GetComponent<UIPanel>();

                float scaleBack = forwardPanel.Transitions.list[0].animParams[1].vec.x;

                _weaponPanelList[defaultListPosition - 1].transform.localScale = new Vector3(scaleBack, scaleBack, scaleBack);

                _weaponPanelList[defaultListPosition - 1].transform.localPosition = forwardPanel.Transitions.list[0].animParams[0].vec;

                _weaponCardItems[defaultListPosition - 1].GetComponent<ItemWeaponCardController>().DisableButton();

                Color color = forwardPanel.Transitions.list[0].animParams[2].color;

                SetUIAlpha(_weaponCardItems[defaultListPosition - 1], color);

                // Cards two or more in front are scaled to zero so only the neighbour shows.
                for (int j = 0; j < defaultListPosition - 1; j++)
                {
                    _weaponPanelList[j].transform.localScale = new Vector3(0f, 0f, 0f);
                    _weaponPanelList[j].transform.localPosition = forwardPanel.Transitions.list[0].animParams[0].vec;

                    _weaponCardItems[j].GetComponent<ItemWeaponCardController>().DisableButton();

                    SetUIAlpha(_weaponCardItems[j], color); //最下层全透明
                }
            }

            //init next panel alpha & scale
            if (defaultListPosition + 1 < _weaponPanelList.Count)
            {
                // The card behind the start takes the same scale and tint but its position from
                // the panel's second transition.
                UIPanel backPanel = _weaponPanelList[defaultListPosition + 1].GetComponent<UIPanel>();

                float scaleBack = backPanel.Transitions.list[0].animParams[1].vec.x;

                _weaponPanelList[defaultListPosition + 1].transform.localScale = new Vector3(scaleBack, scaleBack, scaleBack);

                _weaponPanelList[defaultListPosition + 1].transform.localPosition = backPanel.Transitions.list[1].animParams[0].vec;

                _weaponCardItems[defaultListPosition + 1].GetComponent<ItemWeaponCardController>().DisableButton();

                Color initColor = backPanel.Transitions.list[0].animParams[2].color;

                SetUIAlpha(_weaponCardItems[defaultListPosition + 1], initColor);

                // Everything from two behind onward is hidden at zero scale with buttons off.
                for (int j = defaultListPosition + 2; j < _weaponPanelList.Count; j++)
                {
                    _weaponPanelList[j].transform.localScale = new Vector3(0f, 0f, 0f);
                    _weaponPanelList[j].transform.localPosition = backPanel.Transitions.list[1].animParams[0].vec;

                    _weaponCardItems[j].GetComponent<ItemWeaponCardController>().DisableButton();

                    SetUIAlpha(_weaponCardItems[j], initColor);
                }
            }

            UpdateSwitchIndicatorInternal(defaultListPosition);
        }
    }

    /// <summary>
    /// Tints every SpriteText and SpriteRoot under the object; GetComponentsInChildren without
    /// arguments returns only active components, so children inactive at call time keep their
    /// colour.
    /// </summary>
    private void SetUIAlpha(GameObject go, Color initColor)
    {
        SpriteText[] sts = go.GetComponentsInChildren<SpriteText>();
        foreach (SpriteText st in sts)
        {
            st.SetColor(initColor);
        }

        SpriteRoot[] sprs = go.GetComponentsInChildren<SpriteRoot>();
        foreach (SpriteRoot spr in sprs)
        {
            spr.SetColor(initColor);
        }
    }


    /// <summary>
    /// Fills the separate scroll list with cards that wire only the buy event, then lays them out
    /// once.
    /// </summary>
    private void CreateWeaponItemList()
    {
        if (_storeWeaponItemList != null)
        {
            foreach (StoreData itemData in _storeWeaponItemList)
            {
                GameObject weaponCardItem = Instantiate(_weaponCardPrefab) as GameObject;
                ItemWeaponCardController weaponController = weaponCardItem.GetComponent<ItemWeaponCardController>();
                weaponController.FillData(itemData, _playerProfile);
                weaponController.EventBuy = BuyItem;
                _weaponlist.AddItem(weaponCardItem);
            }
            _weaponlist.RepositionItems();
        }
    }

    /// <summary>
    /// Matches by item Id and refreshes only the first matching card in each of the two card
    /// collections.
    /// </summary>
    private void UpdateWeaponItemState(ItemData itemData)
    {
        for (int i = 0; i < _weaponlist.Count; ++i)
        {
            GameObject itemGameObj = _weaponlist.GetItem(i).gameObject;
            ItemWeaponCardController itemController = itemGameObj.GetComponent<ItemWeaponCardController>();
            if (itemController.StoreItemData.ItemData.Id == itemData.Id)
            {
                itemController.UpdateComponents();
                break;
            }
        }

        foreach (GameObject itemObj in _weaponCardItems)
        {
            ItemWeaponCardController itemController = itemObj.GetComponent<ItemWeaponCardController>();
            if (itemController.StoreItemData.ItemData.Id == itemData.Id)
            {
                itemController.UpdateComponents();
                break;
            }
        }
    }

    /// <summary>
    /// Refreshes every card in both the scroll list and the slide cards, which picks up ownership
    /// and equip changes.
    /// </summary>
    public void UpdateAllWeaponItemState()
    {
        for (int i = 0; i < _weaponlist.Count; ++i)
        {
            GameObject itemGameObj = _weaponlist.GetItem(i).gameObject;
            ItemWeaponCardController itemController = itemGameObj.GetComponent<ItemWeaponCardController>();
            itemController.UpdateComponents();
        }

        foreach (GameObject itemObj in _weaponCardItems)
        {
            ItemWeaponCardController itemController = itemObj.GetComponent<ItemWeaponCardController>();
            itemController.UpdateComponents();
        }
    }

    /// <summary>
    /// This must run before _panelManager.MoveForward, because CurrentPanel is still the outgoing
    /// card here. The incoming card sits at list position one lower (panel index one higher). It
    /// gets its buttons enabled and the resize delegate hooked; the outgoing card's go off.
    /// </summary>
    private void StartForwardTransition()
    {
        int currentPanelIndex = (_panelManager.CurrentPanel.index);
        int listPosition = (_storeWeaponItemList.Count() - 1 - currentPanelIndex);
        _weaponCardItems[listPosition].GetComponent<ItemWeaponCardController>().DisableButton();

        if (listPosition - 1 >= 0)
        {
            _weaponPanelList[listPosition - 1].GetComponent<UIPanel>().AddTempTransitionDelegate(SetForwardTransitionSize);
            _weaponCardItems[listPosition - 1].GetComponent<ItemWeaponCardController>().EnableButton();
        }
    }

    /// <summary>
    /// Worked case with five cards: a forward turn from list position 2 brings in panel index 3, so
    /// q = 5 - 1 - 3 = 1; card 0 is shrunk behind it, no cards lie below 0, and cards 3 and 4 are
    /// zeroed, while card 2, the outgoing one, is left as its transition set it.
    /// </summary>
    private void SetForwardTransitionSize(UIPanelBase panel, EZTransition transition)
    {
        int panelIndex = (panel.index);
        int listPosition = (_storeWeaponItemList.Count() - 1 - panelIndex);

        if (listPosition - 1 >= 0)
        {
            float scaleBack = panel.Transitions.list[0].animParams[1].vec.x;

            _weaponPanelList[listPosition - 1].transform.localScale = new Vector3(scaleBack, scaleBack, scaleBack);

            _weaponCardItems[listPosition - 1].GetComponent<ItemWeaponCardController>().DisableButton();

            for (int i = 0; i < listPosition - 1; i++)
            {
                _weaponPanelList[i].transform.localScale = new Vector3(0f, 0f, 0f);
                _weaponCardItems[i].GetComponent<ItemWeaponCardController>().DisableButton();
            }
        }


        for (int i = listPosition + 2; i < _storeWeaponItemList.Count(); i++)
        {
            _weaponPanelList[i].transform.localScale = new Vector3(0f, 0f, 0f);
            _weaponCardItems[i].GetComponent<ItemWeaponCardController>().DisableButton();
        }

        // With _pageTurningTime at 4, the first turn leaves it 3 and starts another, then 2, then
        // 1, then 0 stops: four turns in all. A single turn starts at 0 and ends at -1.
        if (--_pageTurningTime > 0)
            StartCoroutine(StartMoveForward());
    }

    /// <summary>
    /// Mirror of StartForwardTransition: the incoming card is at list position q + 1 and gets the
    /// back-trim callback.
    /// </summary>
    private void StartBackTransition()
    {
        int currentPanelIndex = (_panelManager.CurrentPanel.index);
        int listPosition = (_storeWeaponItemList.Count() - 1 - currentPanelIndex);
        _weaponCardItems[listPosition].GetComponent<ItemWeaponCardController>().DisableButton();

        if (listPosition + 1 <= _storeWeaponItemList.Count() - 1)
        {
            _weaponPanelList[listPosition + 1].GetComponent<UIPanel>().AddTempTransitionDelegate(SetBackTransitionSize);
            _weaponCardItems[listPosition + 1].GetComponent<ItemWeaponCardController>().EnableButton();
        }
    }

    /// <summary>
    /// The same trim for backward turns. Card q+1 becomes the shrunk card behind. Cards from q+2 up
    /// and all cards below q-1 are scaled to zero and lose their buttons.
    /// </summary>
    private void SetBackTransitionSize(UIPanelBase panel, EZTransition transition)
    {
        int panelIndex = (panel.index);
        int listPosition = (_storeWeaponItemList.Count() - 1 - panelIndex);

        if (listPosition + 1 <= _storeWeaponItemList.Count() - 1)
        {
            float scaleBack = panel.Transitions.list[0].animParams[1].vec.x;

            _weaponPanelList[listPosition + 1].transform.localScale = new Vector3(scaleBack, scaleBack, scaleBack);

            _weaponCardItems[listPosition + 1].GetComponent<ItemWeaponCardController>().DisableButton();

            for (int i = listPosition + 2; i < _storeWeaponItemList.Count(); i++)
            {
                _weaponPanelList[i].transform.localScale = new Vector3(0f, 0f, 0f);
                _weaponCardItems[i].GetComponent<ItemWeaponCardController>().DisableButton();
            }
        }

        for (int i = 0; i < listPosition - 1; i++)
        {
            _weaponPanelList[i].transform.localScale = new Vector3(0f, 0f, 0f);
            _weaponCardItems[i].GetComponent<ItemWeaponCardController>().DisableButton();
        }


        // Same countdown as the forward chain.
        if (--_pageTurningTime > 0)
            StartCoroutine(StartMoveBack());
    }

    /// <summary>
    /// Turns still owed by a fast swipe; at 1 or more HandleGesture ignores new gestures.
    /// </summary>
    int _pageTurningTime = 0;
    /// <summary>
    /// Stays at its last value; SetPageTurningTime sets it only when it starts a chain.
    /// </summary>
    float _pageTurningInterval;

    /// <summary>
    /// Waits the interval before the next chained turn so each transition can start before the next
    /// request.
    /// </summary>
    IEnumerator StartMoveForward()
    {
        yield return new WaitForSeconds(_pageTurningInterval);

        MoveForward();

        yield return null;
    }

    IEnumerator StartMoveBack()
    {
        yield return new WaitForSeconds(_pageTurningInterval);

        MoveBack();

        yield return null;
    }

    private void MoveForward()
    {
        if (_initialized)
        {
            // A second turn during a transition would run the resize delegates out of order.
            if (_panelManager.CurrentPanel.IsTransitioning)
            {
                return;
            }

            int currentPanelIndex = _panelManager.CurrentPanel.index;

            // Forward raises the panel index, so it stops at count - 1, which is list position 0.
            currentPanelIndex += 1;

            if (currentPanelIndex < _weaponItemList.Count)//最大值
            {
                int listPosition = (_storeWeaponItemList.Count() - 1 - currentPanelIndex);

                StartForwardTransition();

                //init switch weapon indicator
                UpdateSwitchIndicatorInternal(listPosition);

                _panelManager.MoveForward();
                StoreController.Instance.ItemSlideSfx.Play();
            }
            else
            {
                // Hitting the end drops any remaining chained turns.
                _pageTurningTime = 0;
            }
        }
    }

    private void MoveBack()
    {
        if (_initialized)
        {
            // A second turn during a transition would run the resize delegates out of order.
            if (_panelManager.CurrentPanel.IsTransitioning)
            {
                return;
            }

            int currentPanelIndex = _panelManager.CurrentPanel.index;
            currentPanelIndex = currentPanelIndex - 1;

            // Back lowers the panel index, so it stops at 0, the last list position.
            if (currentPanelIndex >= 0)
            {
                int listPosition = (_storeWeaponItemList.Count() - 1 - currentPanelIndex);

                StartBackTransition();


                //init switch weapon indicator
                UpdateSwitchIndicatorInternal(listPosition);

                _panelManager.MoveBack();
                StoreController.Instance.ItemSlideSfx.Play();
            }
            else
            {
                _pageTurningTime = 0;
            }
        }
    }

    /// <summary>
    /// Example: four cards with panel index 1 showing gives list position 4 - 1 - 1 = 2.
    /// </summary>
    public void UpdateSwitchWeaponIndicator()
    {
        if (_initialized)
        {

            int currentPanelIndex = _panelManager.CurrentPanel.index;

            int listPosition = (_weaponPanelList.Count() - 1 - currentPanelIndex);

            UpdateSwitchIndicatorInternal(listPosition);
        }
    }

    /// <summary>
    /// Index is a list position, not a panel index. The last card takes the first branch even when
    /// it is also position 0.
    /// </summary>
    private void UpdateSwitchIndicatorInternal(int index)
    {
        // With three cards, position 2 shows only Up, position 0 only Down, and position 1 both.
        int indexForward = index + 1;
        int indexBack = index - 1;


        if (indexForward > _weaponPanelList.Count() - 1)
        {
            _switchIndicatorUpActive.SetActiveRecursively(true);
            _switchIndicatorUpDisable.SetActiveRecursively(false);
            _switchIndicatorDownActive.SetActiveRecursively(false);
            _switchIndicatorDownDisable.SetActiveRecursively(false);
        }
        else if (indexBack < 0)
        {
            _switchIndicatorUpActive.SetActiveRecursively(false);
            _switchIndicatorUpDisable.SetActiveRecursively(false);
            _switchIndicatorDownActive.SetActiveRecursively(true);
            _switchIndicatorDownDisable.SetActiveRecursively(false);
        }
        else
        {
            _switchIndicatorUpActive.SetActiveRecursively(true);
            _switchIndicatorUpDisable.SetActiveRecursively(false);
            _switchIndicatorDownActive.SetActiveRecursively(true);
            _switchIndicatorDownDisable.SetActiveRecursively(false);
        }
    }

    public void UpdateWeaponInfoState()
    {
        foreach (WeaponItemInfoController weaponInfo in _weaponInfoList)
        {
            weaponInfo.UpdateWeaponInfo();
        }
    }

    /// <summary>
    /// The panel is filled first so it opens with the current slots and price.
    /// </summary>
    private void OpenSwitchWeaponPanel()
    {
        InitSwitchWeaponPanel();
        _switchWeaponPanel.BringIn();
    }

    /// <summary>
    /// Private, but reached through the close button's method name.
    /// </summary>
    private void CloseSwitchWeaponPanel()
    {
        _switchWeaponPanel.Dismiss();
        StoreController.Instance.BtnTapSfx.Play();
    }

    /// <summary>
    /// Opening the equip panel first equips the card currently shown, if the player owns at least
    /// one and it is not already in a slot. It then rebuilds the refill price and both slot
    /// displays. itemEquip is read at [0] and [1], so GetEquippedWeapon must return at least two
    /// entries, with null for an empty slot.
    /// </summary>
    public void InitSwitchWeaponPanel()
    {
        if (_initialized)
        {
            int currentPanelIndex = _panelManager.CurrentPanel.index;

            if (currentPanelIndex >= 0)
            {
                // The shown weapon is read from _weaponItemList by list position, which matches
                // the card order built in CreateWeaponSlideList.
                int listPosition = (_weaponItemList.Count() - 1 - currentPanelIndex);

                ItemData itemChanged = _weaponItemList[listPosition];

                if (!_playerProfile.IsEquipped(itemChanged) &&
                    _playerProfile.PlayerInventory.GetItemAmount(itemChanged) != 0)
                {
                    _playerProfile.EquipItemWeapon(itemChanged);

                    UpdateAllWeaponItemState();
                }
            }

            WeaponData[] itemEquip = _playerProfile.GetEquippedWeapon();

            // Formatted with thousands separators and no decimals in the current culture.
            _refillAllPrice.Text = BuyHelper.CalculateFullBulletPrice(itemEquip).ToString("N0");

            if (itemEquip[0] != null)
            {
                _weaponItem1.SetActiveRecursively(true);
                CurrentEquippedItemHandle equipment1 = _weaponItem1.GetComponent<CurrentEquippedItemHandle>();
                equipment1.NameText.Text = itemEquip[0].Name;
                // A fresh thumbnail replaces the old icon object each time the panel opens, so
                // icons never pile up under the anchor.
                GameObject itemImage = Instantiate(itemEquip[0].ThumbImagePrefab) as GameObject;
                Destroy(equipment1.ItemIcon);
                equipment1.ItemIcon = null;
                equipment1.ItemIcon = itemImage;
                Utils.SetParent(itemImage.transform, equipment1.ItemIconAnchor);
                itemImage.transform.localPosition = Vector3.zero;
            }
            else
            {
                _weaponItem1.SetActiveRecursively(false);
            }

            if (itemEquip[1] != null)
            {
                _weaponItem2.SetActiveRecursively(true);
                CurrentEquippedItemHandle equipment2 = _weaponItem2.GetComponent<CurrentEquippedItemHandle>();
                equipment2.NameText.Text = itemEquip[1].Name;
                GameObject itemImage = Instantiate(itemEquip[1].ThumbImagePrefab) as GameObject;
                Destroy(equipment2.ItemIcon);
                equipment2.ItemIcon = null;
                equipment2.ItemIcon = itemImage;
                Utils.SetParent(itemImage.transform, equipment2.ItemIconAnchor);
                itemImage.transform.localPosition = Vector3.zero;
            }
            else
            {
                _weaponItem2.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Acts on the card now shown; nothing changes if it is already equipped or not owned, but the
    /// tap sound still plays.
    /// </summary>
    public void ReplaceEquippedItemOne()
    {
        int currentPanelIndex = _panelManager.CurrentPanel.index;

        if (currentPanelIndex >= 0)
        {
            int listPosition = (_weaponItemList.Count() - 1 - currentPanelIndex);

            ItemData itemChanged = _weaponItemList[listPosition];

            if (!_playerProfile.IsEquipped(itemChanged) && _playerProfile.PlayerInventory.GetItemAmount(itemChanged) != 0)
            {
                // The card is passed as the first argument and null as the second, and only the
                // first slot's display is redrawn.
                _playerProfile.EquipItemWeapon(itemChanged, null);

                CurrentEquippedItemHandle equipment1 = _weaponItem1.GetComponent<CurrentEquippedItemHandle>();
                equipment1.NameText.Text = itemChanged.Name;
                GameObject itemImage = Instantiate(itemChanged.ThumbImagePrefab) as GameObject;
                Destroy(equipment1.ItemIcon);
                equipment1.ItemIcon = null;
                equipment1.ItemIcon = itemImage;
                Utils.SetParent(itemImage.transform, equipment1.ItemIconAnchor);
                itemImage.transform.localPosition = Vector3.zero;

                UpdateAllWeaponItemState();
            }
        }
        StoreController.Instance.BtnTapSfx.Play();
    }

    public void ReplaceEquippedItemTwo()
    {
        int currentPanelIndex = _panelManager.CurrentPanel.index;

        if (currentPanelIndex >= 0)
        {
            int listPosition = (_weaponItemList.Count() - 1 - currentPanelIndex);

            ItemData itemChanged = _weaponItemList[listPosition];

            if (!_playerProfile.IsEquipped(itemChanged) && _playerProfile.PlayerInventory.GetItemAmount(itemChanged) != 0)
            {
                // Mirror of ReplaceEquippedItemOne, with the card passed as the second argument.
                _playerProfile.EquipItemWeapon(null, itemChanged);

                CurrentEquippedItemHandle equipment2 = _weaponItem2.GetComponent<CurrentEquippedItemHandle>();
                equipment2.NameText.Text = itemChanged.Name;
                GameObject itemImage = Instantiate(itemChanged.ThumbImagePrefab) as GameObject;
                Destroy(equipment2.ItemIcon);
                equipment2.ItemIcon = null;
                equipment2.ItemIcon = itemImage;
                Utils.SetParent(itemImage.transform, equipment2.ItemIconAnchor);
                itemImage.transform.localPosition = Vector3.zero;

                UpdateAllWeaponItemState();
            }
        }
        StoreController.Instance.BtnTapSfx.Play();
    }

    /// <summary>
    /// Price and profile are updated later, in OnBuyBulletSuccess, when the helper reports success.
    /// </summary>
    public void RefillPlayerEquippedWeapon()
    {
        WeaponData[] itemEquip = _playerProfile.GetEquippedWeapon();
        _buyHelper.BuyBullet(itemEquip, false);
        StoreController.Instance.BtnTapSfx.Play();
    }

    #endregion


    #region Event Handler

    /// <summary>
    /// Subscribed in Init, so it runs for every success the helper reports; it shows a refill price
    /// of 0 and refreshes every info panel.
    /// </summary>
    public void OnBuyBulletSuccess()
    {
        _refillAllPrice.Text = "0";
        UpdateWeaponInfoState();
    }

    /// <summary>
    /// The item argument is not used; the equip panel works on whichever card is shown.
    /// </summary>
    public void EquipWeapon(ItemData item)
    {
        OpenSwitchWeaponPanel();
    }

    public void BuyItem(StoreData storeData)
    {
        _buyHelper.BuyItem(storeData);
    }

    public void ShowWeaponDetail(ItemData item)
    {
        _weaponDetailController.ShowWeaponDetail(item);
    }
    #endregion

    #region Helper
    /// <summary>
    /// Filled in Init; the four lists below are built together in CreateWeaponSlideList and share
    /// one index, the list position.
    /// </summary>
    private IEnumerable<StoreData> _storeWeaponItemList;
    private List<ItemData> _weaponItemList = new List<ItemData>();
    private List<Transform> _weaponPanelList = new List<Transform>();
    private List<GameObject> _weaponCardItems = new List<GameObject>();
    private List<WeaponItemInfoController> _weaponInfoList = new List<WeaponItemInfoController>();
    private BuyHelper _buyHelper;
    #endregion

    #region Input

    /// <summary>
    /// Stores the latest gesture; nothing moves until the next Update calls HandleGesture.
    /// </summary>
    public void setGestureData(Gesture.GestureData data)
    {
        _userGesture = data;
    }

    /// <summary>
    /// Worked case: distance 60 and speed 500 give four turns 0.05 s apart; distance 60 and speed
    /// 300, or any distance under 45, give a single turn.
    /// </summary>
    private void SetPageTurningTime(Gesture.GestureData data)
    {
        if (data.distance < 45f)
        {
            _pageTurningTime = 0;
        }
        else if (data.distance >= 45f)//滑动距离
        {
            if (data.speed >= 400)//滑动速度
            {
                _pageTurningTime = 4;
                _pageTurningInterval = 0.05f;//翻页速度
            }
            else
            {
                _pageTurningTime = 0;
            }
        }
    }

    /// <summary>
    /// A downward swipe turns forward and an upward swipe turns back; the turn count is set before
    /// the first move so its callback can continue the chain.
    /// </summary>
    private void HandleGesture()
    {
        // While a chain is running, the incoming gesture is discarded in full.
        if (_pageTurningTime >= 1)
        {
            _userGesture.direction = Gesture.Direction.None;
            _userGesture.speed = 0;
            _userGesture.distance = 0;
        }
        else if (_userGesture.direction == Gesture.Direction.Down || _userGesture.direction == Gesture.Direction.DownLeft ||
            _userGesture.direction == Gesture.Direction.DownRight)
        {
            SetPageTurningTime(_userGesture);
            MoveForward();
        }
        else if (_userGesture.direction == Gesture.Direction.Up || _userGesture.direction == Gesture.Direction.UpLeft ||
            _userGesture.direction == Gesture.Direction.UpRight)
        {
            SetPageTurningTime(_userGesture);
            MoveBack();
        }
        // Cleared after any branch so the same gesture does not trigger again next frame.
        _userGesture.direction = Gesture.Direction.None;
        _userGesture.speed = 0;
    }
    #endregion
}
