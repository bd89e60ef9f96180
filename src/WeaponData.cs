using System;

[Serializable]
public class WeaponData : ItemData
{
    public int _ammoAmount;
    // Soft currency per bullet when refilling.
    public float _bulletPrice;
    // In-car (passenger) weapon; false for a weapon mounted on the car.
    public bool _isInCarWeapon;

    public int AmmoAmount
    {
        get { return _ammoAmount; }
    }

    public float BulletPrice
    {
        get { return _bulletPrice; }
    }

    public bool IsInCarWeapon
    {
        get { return _isInCarWeapon; }
    }

    public override ItemTypes GetItemType()
    {
        return ItemTypes.Weapon;
    }
}
