using UnityEngine;

// Panel on a garage car card: price and buy button while the car is not owned (the button only
// when the star requirement is met), else whether it is the equipped car.
public class VehicleItemInfoController : MonoBehaviour
{
    public SpriteText _price;
    public SpriteText _state;
    public SpriteText _requirement;
    public UIButton _btnBuy;

    private PlayerProfile _playerProfile;
    private StoreData _storeData;

    // Wired here, not in Awake: a copy of an inactive prefab may not have woken yet.
    public void InitVehicleInfoPanel(PlayerProfile playerProfile, StoreData storeData)
    {
        _playerProfile = playerProfile;
        _storeData = storeData;
        _btnBuy.scriptWithMethodToInvoke = this;
        _btnBuy.methodToInvoke = "OnBuy";
        _btnBuy.gameObject.name = "BtnBuyCar_" + storeData.Id;
        UpdateVehicleInfo();
    }

    public void UpdateVehicleInfo()
    {
        ItemData car = _storeData.ItemData;
        bool owned = _playerProfile.PlayerInventory.GetItemAmount(car) > 0;
        bool requirementsMet = StoreController.Instance.BuyHelper.CheckRequirements(_storeData.Requirements) == Requirements.CheckResult.Success;
        if (owned)
        {
            _price.Text = string.Empty;
            _state.Text = _playerProfile.GetEquippedVehicle().Id == car.Id ? "Equipped" : "Owned";
            _requirement.Text = string.Empty;
        }
        else
        {
            _price.Text = _storeData.IapCost.IsValid() ? _storeData.IapCost.PriceString() : StoreController.PriceText(car.Id, _storeData._id);
            _state.Text = string.Empty;
            _requirement.Text = requirementsMet ? string.Empty : "Requires " + _storeData.Requirements.NumberOfStar + " stars";
        }
        _btnBuy.gameObject.SetActiveRecursively(!owned && requirementsMet);
    }

    // Goes through the store's helper, whose success event equips the car and refreshes the store.
    private void OnBuy()
    {
        StoreController.Instance.BtnTapSfx.Play();
        if (StoreController.Instance.BuyHelper.StoreData == null)
        {
            StoreController.Instance.BuyHelper.BuyItem(_storeData);
        }
    }
}
