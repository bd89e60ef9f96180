/*
 * Fills and shows a weapon detail panel. ShowWeaponDetail activates it and sets the name for any
 * item. The magazine and refill lines are set only for a WeaponData, so for other items they keep
 * whatever text they had before. Close, wired to the button by name, hides the panel.
 */
using UnityEngine;

// Detail panel of a weapon opened from its card: name, magazine, bullets held and refill price.
public class WeaponDetailController : MonoBehaviour
{
    public SpriteText _weaponName;
    public SpriteText _ammo;
    public SpriteText _refillPrice;
    public UIButton _btnClose;

    private void Awake()
    {
        _btnClose.scriptWithMethodToInvoke = this;
        _btnClose.methodToInvoke = "Close";
    }

    public void ShowWeaponDetail(ItemData item)
    {
        WeaponData weapon = item as WeaponData;
        gameObject.SetActiveRecursively(true);
        _weaponName.Text = item.Name;
        if (weapon != null)
        {
            // Bullets held over magazine size, for example "12 / 30".
            _ammo.Text = Game.Instance.PlayerProfile.GetWeaponBullet(weapon) + " / " + weapon.AmmoAmount;
            _refillPrice.Text = Define.SoftCurrencyChar + " " + BuyHelper.CalculateFullBulletPrice(weapon).ToString("N0");
        }
    }

    public void Close()
    {
        gameObject.SetActiveRecursively(false);
    }
}
