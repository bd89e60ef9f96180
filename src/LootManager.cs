using System.Collections.Generic;
using UnityEngine;

// Loot dropped by kills: placed on the road, picked up when the car drives over it (soft
// currency to the profile), cleared once left behind.
public class LootManager : MonoBehaviour
{
    private class Drop
    {
        public GameObject GO;

        public LootData Data;
    }

    private static LootManager _instance;

    public GameObject _lootPrefab;

    public float _pickupReachX = 3f;

    public float _pickupReachZ = 2f;

    // The driver cheers after this many pickups in a row.
    public int _collectMoreCount = 5;

    public SfxPlayer _pickupSfx;

    // A loot worth at least this is perfect: the PerfectUI popup shows it, then creates it.
    public int _perfectSoftCurrency = 20;

    public GameObject _perfectUIPrefab;

    private LootLevel _level;

    private readonly List<Drop> _drops = new List<Drop>();

    private int _collected;

    public static LootManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(LootManager)) as LootManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Init(LootLevel level)
    {
        _level = level;
    }

    public void Reset()
    {
        foreach (Drop drop in _drops)
        {
            Spawner.Destroy(drop.GO);
        }
        _drops.Clear();
        _collected = 0;
    }

    // Something died at position (run distance given): maybe drop loot there.
    public void OnDeathMessage(Vector3 position, float distance)
    {
        if (_level == null || _level.Loots == null || _level.Loots.Length == 0 || Random.value >= _level._dropChance)
        {
            return;
        }
        LootData loot = PickLoot();
        if (IsPerfect(loot))
        {
            PerfectUI perfect = (Instantiate(_perfectUIPrefab) as GameObject).GetComponent<PerfectUI>();
            perfect.Loot = loot;
            perfect.BornPos = position;
            return;
        }
        CreateOneLootUI(position, loot);
    }

    private bool IsPerfect(LootData loot)
    {
        return _perfectUIPrefab != null && loot._softCurrency >= _perfectSoftCurrency;
    }

    // Places one loot on the road under worldPos; a perfect loot, handed on by its popup, goes
    // straight to the player.
    public void CreateOneLootUI(Vector3 worldPos, LootData loot)
    {
        if (IsPerfect(loot))
        {
            Collect(loot);
            return;
        }
        GameObject go = Spawner.Spawn(_lootPrefab, new Vector3(worldPos.x, 0.5f, worldPos.z), Quaternion.identity);
        if (go == null)
        {
            return;
        }
        Utils.SetParent(go, Game.Instance.LevelRootTransform);
        go.transform.position = new Vector3(worldPos.x, 0.5f, worldPos.z);
        go.name = loot._name;
        Drop drop = new Drop();
        drop.GO = go;
        drop.Data = loot;
        _drops.Add(drop);
    }

    // One frame of the run (called by Level.Update).
    public void UpdateRun()
    {
        Vector3 car = Game.Instance.Player.transform.position;
        for (int i = _drops.Count - 1; i >= 0; i--)
        {
            Drop drop = _drops[i];
            if (drop.GO == null)
            {
                _drops.RemoveAt(i);
                continue;
            }
            Vector3 d = drop.GO.transform.position - car;
            if (Mathf.Abs(d.x) < _pickupReachX && Mathf.Abs(d.z) < _pickupReachZ)
            {
                Collect(drop.Data);
                Spawner.Destroy(drop.GO);
                _drops.RemoveAt(i);
            }
            else if (d.z < -Level.CLEAR_BEHIND)
            {
                _collected = 0;
                Spawner.Destroy(drop.GO);
                _drops.RemoveAt(i);
            }
        }
    }

    private void Collect(LootData loot)
    {
        int amount = Mathf.RoundToInt(loot._softCurrency * SpecialLevelManager.Instance.CoinMultiplier * Game.Instance.GetChestRewardBuffValue(ChestRewardTypes.SCForKillMutantsBuff));
        Game.Instance.PlayerProfile.AddCurrency(amount);
        StatisticsManager.Instance.CoinCounter += amount;
        if (_pickupSfx != null)
        {
            _pickupSfx.Play();
        }
        _collected++;
        if (_collected % _collectMoreCount == 0)
        {
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenCollectMore();
            }
        }
    }

    private LootData PickLoot()
    {
        int total = 0;
        foreach (LootData loot in _level.Loots)
        {
            total += Mathf.Max(0, loot._weight);
        }
        int roll = Random.Range(0, Mathf.Max(1, total));
        foreach (LootData loot in _level.Loots)
        {
            roll -= Mathf.Max(0, loot._weight);
            if (roll < 0)
            {
                return loot;
            }
        }
        return _level.Loots[0];
    }
}
