/*
 * Holds everything saved about the player: currencies, stars, upgrade levels, the equipped
 * vehicle, weapons and skills, bullets per weapon and pending chest buffs, plus a PlayerInventory
 * and a PlayerAchievement that it owns and saves as nested objects. Gear is held by id and looked
 * up in Game.Instance.ItemDatabase only when asked for, so each call resolves it afresh. Save
 * writes every part into one SaveObject under fixed keys, and Load reads the same keys back,
 * rebuilding the lists and maps.
 */
using System;
using System.Collections.Generic;

// The player's progress. Weapon slots: [0] the on-car weapon, [1] the in-car weapon.
public class PlayerProfile
{
    /// <summary>
    /// Keys in the profile's SaveObject. Save and Load must use the same ones; renaming one would
    /// leave that value in existing saves unread.
    /// </summary>
    private const string SAVE_TAG_CURRENCY = "Currency";
    private const string SAVE_TAG_HARD_CURRENCY = "HardCurrency";
    private const string SAVE_TAG_STAR = "Star";
    private const string SAVE_TAG_ON_CAR_WEAPON_LEVEL = "OnCarWeaponLevel";
    private const string SAVE_TAG_IN_CAR_WEAPON_LEVEL = "InCarWeaponLevel";
    private const string SAVE_TAG_NITROGEN_LEVEL = "NitrogenLevel";
    private const string SAVE_TAG_SHOCK_LEVEL = "ShockLevel";
    private const string SAVE_TAG_REPAIR_KIT_LEVEL = "RepairKitLevel";
    private const string SAVE_TAG_SC_BAG_LEVEL = "SCBagLevel";
    private const string SAVE_TAG_INVENTORY = "Inventory";
    private const string SAVE_TAG_ACHIEVEMENT = "Achievement";
    private const string SAVE_TAG_VEHICLE = "Vehicle";
    private const string SAVE_TAG_WEAPONS = "Weapons";
    private const string SAVE_TAG_SKILLS = "Skills";
    private const string SAVE_TAG_BULLETS = "Bullets";
    private const string SAVE_TAG_CHEST_REWARD_BUFFS = "ChestRewardBuffs";
    private const string SAVE_TAG_FEATURED_APP_COUNT = "FeaturedAppCount";
    private const string SAVE_TAG_NAME = "Name";
    /// <summary>
    /// Name and Value are the keys inside each nested chest-buff object.
    /// </summary>
    private const string SAVE_TAG_VALUE = "Value";

    /// <summary>
    /// Indexes into _weaponIds. Save writes the weapon array in this order, and Load reads it back
    /// by position.
    /// </summary>
    private const int SLOT_ON_CAR = 0;
    private const int SLOT_IN_CAR = 1;

    private int _currency;
    private int _hardCurrency;
    private int _featuredAppCount;
    /// <summary>
    /// Null or empty means no vehicle; GetItem returns null for both.
    /// </summary>
    private string _vehicleId;
    private readonly string[] _weaponIds = new string[2];
    private readonly List<string> _skillIds = new List<string>();
    /// <summary>
    /// Bullet counts by weapon id. A weapon with no entry has 0.
    /// </summary>
    private readonly Dictionary<string, int> _bullets = new Dictionary<string, int>();
    private readonly PlayerInventory _playerInventory = new PlayerInventory();
    private readonly PlayerAchievement _playerAchievement = new PlayerAchievement();
    /// <summary>
    /// Holds at most one buff per chest reward type, keyed by the enum and saved under its name.
    /// </summary>
    private readonly Dictionary<ChestRewardTypes, SFValueType> _chestRewardBuffs = new Dictionary<ChestRewardTypes, SFValueType>();

    public int CurrentCurrency => _currency;

    public int CurrentHardCurrency => _hardCurrency;

    public int CurrentStar { get; set; }

    public int OnCarWeaponLevel { get; set; }

    public int InCarWeaponLevel { get; set; }

    public int NitrogenLevel { get; set; }

    public int ShockLevel { get; set; }

    public int RepairKitLevel { get; set; }

    public int SCBagLevel { get; set; }

    public int CurrentFeaturedAppCount => _featuredAppCount;

    public PlayerInventory PlayerInventory => _playerInventory;

    public PlayerAchievement PlayerAchievement => _playerAchievement;

    // Buffs won from chests, waiting for the next run (Game.UpdateChestRewardBuffer moves them in).
    public Dictionary<ChestRewardTypes, SFValueType> ChestRewardBuffs => _chestRewardBuffs;

    public void SetCurrency(int currency)
    {
        _currency = currency;
    }

    public void AddCurrency(int currency)
    {
        // Adds with no bound; a negative amount subtracts.
        _currency += currency;
    }

    public void AddHardCurrency(int hardCurrency)
    {
        _hardCurrency += hardCurrency;
    }

    public void ApplyCost(Cost cost)
    {
        // Both currencies drop by the cost with no check here. A cost above the balance leaves a
        // negative balance.
        _currency -= cost.Currency;
        _hardCurrency -= (int)cost.HardCurrency;
    }

    public void IncreaseFACount()
    {
        _featuredAppCount++;
    }

    public void EquipItemVehicle(ItemData item)
    {
        _vehicleId = item.Id;
    }

    public VehicleData GetEquippedVehicle()
    {
        return GetItem(_vehicleId) as VehicleData;
    }

    // Puts the weapon in the slot of its kind (in-car or on-car); a weapon mounted by an upgrade
    // becomes the player's own.
    public void EquipItemWeapon(ItemData item)
    {
        WeaponData weapon = (WeaponData)item;
        // IsInCarWeapon picks the slot: an in-car weapon replaces slot 1 and any other weapon
        // replaces slot 0.
        _weaponIds[weapon.IsInCarWeapon ? SLOT_IN_CAR : SLOT_ON_CAR] = weapon.Id;
        // Adds one only when none is owned, so equipping a weapon the player already owns does not
        // change its count.
        if (_playerInventory.GetItemAmount(item) == 0)
        {
            _playerInventory.AddItem(item);
        }
    }

    public void EquipItemWeapon(ItemData onCarSlot, ItemData inCarSlot)
    {
        // A null argument leaves that slot as it is, so one slot can be changed alone. Unlike the
        // one-item overload, this adds nothing to the inventory.
        if (onCarSlot != null)
        {
            _weaponIds[SLOT_ON_CAR] = onCarSlot.Id;
        }
        if (inCarSlot != null)
        {
            _weaponIds[SLOT_IN_CAR] = inCarSlot.Id;
        }
    }

    public WeaponData[] GetEquippedWeapon()
    {
        // Always returns two entries in slot order. An empty slot, or an id whose item is not a
        // WeaponData, comes back as null.
        return new WeaponData[]
        {
            GetItem(_weaponIds[SLOT_ON_CAR]) as WeaponData,
            GetItem(_weaponIds[SLOT_IN_CAR]) as WeaponData
        };
    }

    public void EquipSkillItem(ItemData item)
    {
        // Each skill is kept once, in the order it was first equipped.
        if (!_skillIds.Contains(item.Id))
        {
            _skillIds.Add(item.Id);
        }
    }

    public bool IsEquipped(ItemData item)
    {
        string id = item.Id;
        // An item counts as equipped if its id is the vehicle, either weapon slot or any skill.
        return id == _vehicleId || Array.IndexOf(_weaponIds, id) >= 0 || _skillIds.Contains(id);
    }

    public void AddWeaponBullet(ItemData weapon, int amount)
    {
        // A missing entry counts as 0: adding 30 to a weapon with no entry gives 30.
        _bullets[weapon.Id] = GetBullet(weapon.Id) + amount;
    }

    public void SetWeaponBullet(WeaponData weapon, int amount)
    {
        _bullets[weapon.Id] = amount;
    }

    public int GetWeaponBullet(WeaponData weapon)
    {
        return GetBullet(weapon.Id);
    }

    public int[] GetWeaponsBullet(WeaponData[] weapons)
    {
        int[] bullets = new int[weapons.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            // Runs parallel to weapons, and a null weapon gets 0, so
            // GetWeaponsBullet(GetEquippedWeapon()) always returns two counts.
            bullets[i] = weapons[i] == null ? 0 : GetBullet(weapons[i].Id);
        }
        return bullets;
    }

    public void Save(SaveObject saveObject, SaveDocument document)
    {
        saveObject[SAVE_TAG_CURRENCY] = _currency;
        saveObject[SAVE_TAG_HARD_CURRENCY] = _hardCurrency;
        saveObject[SAVE_TAG_STAR] = CurrentStar;
        saveObject[SAVE_TAG_ON_CAR_WEAPON_LEVEL] = OnCarWeaponLevel;
        saveObject[SAVE_TAG_IN_CAR_WEAPON_LEVEL] = InCarWeaponLevel;
        saveObject[SAVE_TAG_NITROGEN_LEVEL] = NitrogenLevel;
        saveObject[SAVE_TAG_SHOCK_LEVEL] = ShockLevel;
        saveObject[SAVE_TAG_REPAIR_KIT_LEVEL] = RepairKitLevel;
        saveObject[SAVE_TAG_SC_BAG_LEVEL] = SCBagLevel;
        saveObject[SAVE_TAG_FEATURED_APP_COUNT] = _featuredAppCount;

        // The inventory and the achievement each write into their own fresh SaveObject, nested
        // under one key.
        SaveObject inventory = new SaveObject();
        _playerInventory.Save(inventory, document);
        saveObject[SAVE_TAG_INVENTORY] = inventory;

        SaveObject achievement = new SaveObject();
        _playerAchievement.Save(achievement, document);
        saveObject[SAVE_TAG_ACHIEVEMENT] = achievement;

        saveObject[SAVE_TAG_VEHICLE] = _vehicleId;

        // Empty slots are stored as "".
        saveObject[SAVE_TAG_WEAPONS] = new SaveArray() { _weaponIds[SLOT_ON_CAR] ?? "", _weaponIds[SLOT_IN_CAR] ?? "" };

        SaveArray skills = new SaveArray();
        foreach (string id in _skillIds)
        {
            skills.Add(id);
        }
        saveObject[SAVE_TAG_SKILLS] = skills;

        SaveObject bullets = new SaveObject();
        foreach (KeyValuePair<string, int> bullet in _bullets)
        {
            bullets[bullet.Key] = bullet.Value;
        }
        saveObject[SAVE_TAG_BULLETS] = bullets;

        SaveObject buffs = new SaveObject();
        foreach (KeyValuePair<ChestRewardTypes, SFValueType> buff in _chestRewardBuffs)
        {
            SaveObject value = new SaveObject();
            value[SAVE_TAG_NAME] = buff.Value.Name;
            value[SAVE_TAG_VALUE] = buff.Value.Value;
            // Each buff is keyed by its enum name: a SCForKillMutantsBuff buff is stored under
            // "SCForKillMutantsBuff".
            buffs[buff.Key.ToString()] = value;
        }
        saveObject[SAVE_TAG_CHEST_REWARD_BUFFS] = buffs;
    }

    // Replaces everything with the saved state; parts missing from the save load as empty or 0.
    public void Load(SaveObject saveObject, SaveDocument document)
    {
        // A null save returns at once and keeps the current state.
        if (saveObject == null)
        {
            return;
        }
        _currency = (int)saveObject[SAVE_TAG_CURRENCY];
        _hardCurrency = (int)saveObject[SAVE_TAG_HARD_CURRENCY];
        CurrentStar = (int)saveObject[SAVE_TAG_STAR];
        OnCarWeaponLevel = (int)saveObject[SAVE_TAG_ON_CAR_WEAPON_LEVEL];
        InCarWeaponLevel = (int)saveObject[SAVE_TAG_IN_CAR_WEAPON_LEVEL];
        NitrogenLevel = (int)saveObject[SAVE_TAG_NITROGEN_LEVEL];
        ShockLevel = (int)saveObject[SAVE_TAG_SHOCK_LEVEL];
        RepairKitLevel = (int)saveObject[SAVE_TAG_REPAIR_KIT_LEVEL];
        SCBagLevel = (int)saveObject[SAVE_TAG_SC_BAG_LEVEL];
        _featuredAppCount = (int)saveObject[SAVE_TAG_FEATURED_APP_COUNT];

        _playerInventory.Load(saveObject[SAVE_TAG_INVENTORY] as SaveObject, document);
        _playerAchievement.Load(saveObject[SAVE_TAG_ACHIEVEMENT] as SaveObject, document);

        _vehicleId = (string)saveObject[SAVE_TAG_VEHICLE];

        // Both slots are cleared first, so a save with fewer than two entries leaves the rest
        // empty, and "" entries come back as null.
        _weaponIds[SLOT_ON_CAR] = null;
        _weaponIds[SLOT_IN_CAR] = null;
        SaveArray weapons = saveObject[SAVE_TAG_WEAPONS] as SaveArray;
        // Entries past the second are ignored.
        for (int i = 0; weapons != null && i < weapons.Count && i < _weaponIds.Length; i++)
        {
            string id = (string)weapons[i];
            _weaponIds[i] = string.IsNullOrEmpty(id) ? null : id;
        }

        // Each list and map is cleared before it is filled, so nothing from the earlier state
        // survives.
        _skillIds.Clear();
        SaveArray skills = saveObject[SAVE_TAG_SKILLS] as SaveArray;
        if (skills != null)
        {
            foreach (SaveValue id in skills)
            {
                _skillIds.Add((string)id);
            }
        }

        _bullets.Clear();
        SaveObject bullets = saveObject[SAVE_TAG_BULLETS] as SaveObject;
        if (bullets != null)
        {
            foreach (KeyValuePair<string, SaveValue> bullet in bullets)
            {
                _bullets[bullet.Key] = (int)bullet.Value;
            }
        }

        _chestRewardBuffs.Clear();
        SaveObject buffs = saveObject[SAVE_TAG_CHEST_REWARD_BUFFS] as SaveObject;
        if (buffs != null)
        {
            foreach (KeyValuePair<string, SaveValue> buff in buffs)
            {
                ChestRewardTypes type;
                SaveObject value = buff.Value as SaveObject;
                // Keys that are not a ChestRewardTypes name, and values that are not objects, are
                // skipped.
                if (Enum.TryParse(buff.Key, out type) && value != null)
                {
                    _chestRewardBuffs[type] = new SFValueType((string)value[SAVE_TAG_NAME], (float)value[SAVE_TAG_VALUE]);
                }
            }
        }
    }

    private int GetBullet(string weaponId)
    {
        int amount;
        return _bullets.TryGetValue(weaponId, out amount) ? amount : 0;
    }

    private static ItemData GetItem(string id)
    {
        // A null or empty id gives null without touching the database.
        return string.IsNullOrEmpty(id) ? null : Game.Instance.ItemDatabase[id];
    }
}
