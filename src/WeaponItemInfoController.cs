using UnityEngine;

// Ammunition panel under a weapon card: bullets held out of a full magazine and the price of
// refilling it; only the magazine size while the weapon is not owned.
public class WeaponItemInfoController : MonoBehaviour
{
    public SpriteText _ammo;
    public SpriteText _refillPrice;

    private PlayerProfile _playerProfile;
    private StoreData _storeData;

    public void InitWeaponInfoPanel(PlayerProfile playerProfile, StoreData storeData)
    {
        _playerProfile = playerProfile;
        _storeData = storeData;
        UpdateWeaponInfo();
    }

    public void UpdateWeaponInfo()
    {
        WeaponData weapon = (WeaponData)_storeData.ItemData;
        if (_playerProfile.PlayerInventory.GetItemAmount(weapon) > 0)
        {
            _ammo.Text = _playerProfile.GetWeaponBullet(weapon) + " / " + weapon.AmmoAmount;
            _refillPrice.Text = Define.SoftCurrencyChar + " " + BuyHelper.CalculateFullBulletPrice(weapon).ToString("N0");
        }
        else
        {
            _ammo.Text = weapon.AmmoAmount.ToString();
            _refillPrice.Text = string.Empty;
        }
    }
}
