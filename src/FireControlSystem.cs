/*
 * Runs the car's automatic guns one frame at a time from UpdateRun. While a reload timer runs, the
 * guns only count it down; an empty clip starts a reload; otherwise a cooldown gates each shot.
 * FindTarget picks one target per shot: a mutant mounted on the car first, otherwise the nearest
 * mutant or active helicopter in range. Each shot deals _damage, doubled when SpendBullet uses up
 * one of the bought bullets, then multiplied by the weapon-damage chest buff. SetCarWeapon
 * supplies the bought weapons and their bullet counts as parallel arrays, and _clip starts at
 * zero, so without Reset the first frame begins a reload.
 */
using UnityEngine;

// The car's guns: fire at the nearest target in range, _clipSize shots per clip, then reload.
public class FireControlSystem : MonoBehaviour
{
    public float _range = 60f;

    /// <summary>
    /// Seconds between shots. After each shot the cooldown is set to this value rather than added
    /// to it, so at most one shot goes out per frame.
    /// </summary>
    public float _fireInterval = 0.15f;

    public float _damage = 10f;

    public int _clipSize = 30;

    public float _reloadTime = 1.5f;

    // Half width of the straight-ahead line of fire when the smart gun is off.
    public float _aimWidth = 2.5f;

    /// <summary>
    /// Bought weapons; entry i pairs with _bullets[i], and entry 0 also sets the visible on-car
    /// weapon.
    /// </summary>
    private WeaponData[] _weapons = new WeaponData[0];

    private int[] _bullets = new int[0];

    private OnCarWeapon _onCarWeapon;

    private int _clip;

    private float _reloadLeft;

    /// <summary>
    /// Counts down only while the clip has shots and no reload runs. It keeps falling below zero
    /// while no target is found, so the first target seen is shot at once.
    /// </summary>
    private float _fireCooldown;

    public void SetCarWeapon(WeaponData[] weapons, int[] bullets)
    {
        _weapons = weapons ?? new WeaponData[0];
        // When no bullet counts are given, every weapon gets zero bullets, so shots keep the base
        // damage.
        _bullets = bullets ?? new int[_weapons.Length];
        WeaponData onCar = _weapons.Length > 0 ? _weapons[0] : null;
        // The first call builds the on-car weapon on this transform; later calls only swap the
        // weapon it shows.
        if (_onCarWeapon == null)
        {
            _onCarWeapon = new OnCarWeapon(transform, onCar);
        }
        else
        {
            _onCarWeapon.SetWeapon(onCar);
        }
    }

    public OnCarWeapon GetUsingOnCarWeapon()
    {
        return _onCarWeapon;
    }

    public void Reset()
    {
        _clip = _clipSize;
        _reloadLeft = 0f;
        _fireCooldown = 0f;
    }

    // Empties the clip, so the guns reload before they first fire.
    public void EmptyAmmo()
    {
        _clip = 0;
    }

    // One frame of the run (called by Level.Update).
    public void UpdateRun()
    {
        if (_reloadLeft > 0f)
        {
            _reloadLeft -= Time.deltaTime;
            if (_reloadLeft <= 0f)
            {
                _clip = _clipSize;
            }
            return;
        }
        if (_clip <= 0)
        {
            _reloadLeft = _reloadTime;
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenReload();
            }
            return;
        }
        _fireCooldown -= Time.deltaTime;
        if (_fireCooldown > 0f)
        {
            return;
        }
        Mutant mutant;
        HelicopterAI helicopter;
        if (!FindTarget(out mutant, out helicopter))
        {
            return;
        }
        _clip--;
        _fireCooldown = _fireInterval;
        // Example: with _damage 10, a spent bullet gives 20, and a buff value of 1.5 turns that
        // into 30.
        float damage = (SpendBullet() ? _damage * 2f : _damage) * Game.Instance.GetChestRewardBuffValue(ChestRewardTypes.WeaponDamageBuff);
        // FindTarget returned true, so exactly one of mutant and helicopter is set.
        if (mutant != null)
        {
            mutant.OnDamage(damage);
        }
        else
        {
            helicopter.OnDamage(damage, helicopter.transform.position);
        }
    }

    // Spends one bought bullet if any is left; saying so when the last one goes.
    private bool SpendBullet()
    {
        // Spends from the lowest-numbered weapon that still has bullets and writes the new count
        // to the profile on every shot. The loop stops at the shorter of the two arrays.
        for (int i = 0; i < _bullets.Length && i < _weapons.Length; i++)
        {
            if (_weapons[i] != null && _bullets[i] > 0)
            {
                _bullets[i]--;
                Game.Instance.PlayerProfile.SetWeaponBullet(_weapons[i], _bullets[i]);
                // The out-of-ammo line plays only when this shot used up the last bullet across
                // all weapons.
                if (_bullets[i] == 0 && TotalBullets() == 0)
                {
                    VoiceDirector voice = Utils.Voice;
                    if (voice != null)
                    {
                        voice.PlayWhenOutOfAmmo();
                    }
                }
                return true;
            }
        }
        return false;
    }

    private int TotalBullets()
    {
        int total = 0;
        foreach (int n in _bullets)
        {
            total += n;
        }
        return total;
    }

    private bool FindTarget(out Mutant mutant, out HelicopterAI helicopter)
    {
        mutant = null;
        helicopter = null;
        Vector3 car = transform.position;
        bool smart = Game.Instance.GameConfigData._smartMachineGun;
        float best = float.MaxValue;
        foreach (MutantInfo info in MutantManager.Instance.MutantInfos)
        {
            Mutant m = info.Mutant;
            if (m == null || (m.State != Mutant.EState.Run && m.State != Mutant.EState.Mount))
            {
                continue;
            }
            // A mutant on the car is hit first, whatever the distances.
            if (m.IsMountOnCar)
            {
                mutant = m;
                return true;
            }
            Vector3 d = info.MutantGO.transform.position - car;
            // Mutants must be ahead of the car and within _range along z. With the smart gun off
            // they must also be within _aimWidth sideways; for example, 2.5 keeps a lane 5 units
            // wide.
            if (d.z < 0f || d.z > _range || (!smart && Mathf.Abs(d.x) > _aimWidth))
            {
                continue;
            }
            if (d.sqrMagnitude < best)
            {
                best = d.sqrMagnitude;
                mutant = m;
            }
        }
        foreach (HelicopterAI h in Object.FindObjectsOfType(typeof(HelicopterAI)))
        {
            if (h.State == HelicopterAI.EState.Idle || h.State == HelicopterAI.EState.Death)
            {
                continue;
            }
            Vector3 d = h.transform.position - car;
            // Helicopters may be up to 5 units behind the car and are limited by full distance,
            // not depth, and the smart-gun lane does not apply to them.
            if (d.z < -5f || d.magnitude > _range)
            {
                continue;
            }
            // The mutant loop and this loop share best, so a closer helicopter replaces the chosen
            // mutant.
            if (d.sqrMagnitude < best)
            {
                best = d.sqrMagnitude;
                mutant = null;
                helicopter = h;
            }
        }
        return mutant != null || helicopter != null;
    }
}
