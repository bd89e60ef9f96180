using UnityEngine;

// The weapon mounted on the car's roof (the first equipped weapon): its model object, which can
// be detached from the car and thrown away, and mounted back.
public class OnCarWeapon
{
    private readonly Transform _mount;

    private readonly GameObject _gameObject;

    public OnCarWeapon(Transform mount, WeaponData weapon)
    {
        _mount = mount;
        _gameObject = new GameObject("OnCarWeapon");
        SetWeapon(weapon);
        Remount();
    }

    public GameObject GameObject => _gameObject;

    public void SetWeapon(WeaponData weapon)
    {
        _gameObject.name = weapon != null ? "OnCarWeapon_" + weapon.Id : "OnCarWeapon";
    }

    // Leaves the weapon where it is in the level while the car drives on.
    public void DetachBase()
    {
        Vector3 position = _gameObject.transform.position;
        _gameObject.transform.parent = Game.Instance.LevelRootTransform;
        _gameObject.transform.position = position;
    }

    public void DisableMe()
    {
        _gameObject.SetActiveRecursively(false);
    }

    public void Remount()
    {
        _gameObject.SetActiveRecursively(true);
        _gameObject.transform.parent = _mount;
        _gameObject.transform.localPosition = Vector3.zero;
        _gameObject.transform.localRotation = Quaternion.identity;
    }
}
