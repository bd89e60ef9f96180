/*
 * Before any other call, InitCollectiblesManager must run: it builds the PatternLoopManager from
 * the level's spawn distances and loop length. After that, UpdateRun does two passes each frame.
 * First it spawns every pattern entry that falls within Level.SPAWN_AHEAD of the car. Then it
 * checks each live pickup against the car and either uses it or clears it once it is left behind.
 * Reset returns every pickup to the pool and rewinds the pattern for a new run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Pickups on the road (nitro boxes, repair boxes): placed ahead of the car from the level's
// pattern and used when the car drives over them.
public class CollectiblesManager : MonoBehaviour
{
    public enum CollectiblesType
    {
        NitroBox = 0,
        RepairBox = 1
    }

    /// <summary>
    /// One spawned pickup and its kind, which decides what Use does when the car reaches it.
    /// </summary>
    private class Pickup
    {
        public GameObject GO;

        public CollectiblesType Type;
    }

    private static CollectiblesManager _instance;

    public GameObject _nitroBoxPrefab;

    public GameObject _repairBoxPrefab;

    public float _repairHP = 30f;

    public float _pickupReachX = 2.5f;

    public float _pickupReachZ = 2f;

    public SfxPlayer _pickupSfx;

    private CollectiblesLevel _level;

    private PatternLoopManager _pattern;

    private readonly List<Pickup> _pickups = new List<Pickup>();

    public static CollectiblesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(CollectiblesManager)) as CollectiblesManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void InitCollectiblesManager(CollectiblesLevel level)
    {
        _level = level;
        // Only the spawn distances go to the pattern; when Spawns is null, null is passed on.
        _pattern = new PatternLoopManager(level.Spawns?.Select(s => s.Distance).ToArray(), level._loopLength);
    }

    public void Reset()
    {
        foreach (Pickup pickup in _pickups)
        {
            Spawner.Destroy(pickup.GO);
        }
        _pickups.Clear();
        if (_pattern != null)
        {
            _pattern.Reset();
        }
    }

    // One frame of the run (called by Level.Update).
    public void UpdateRun()
    {
        CarController car = Game.Instance.Player;
        int index;
        float distance;
        // Next is asked again and again until it returns false. The index it hands back points
        // into _level.Spawns, so that spawn's type and X are used.
        while (_pattern.Next(car.SelfCarState.Distance + Level.SPAWN_AHEAD, out index, out distance))
        {
            CollectiblesLevel.CollectibleSpawn spawn = _level.Spawns[index];
            GameObject go = Spawner.Spawn(spawn.Type == CollectiblesType.NitroBox ? _nitroBoxPrefab : _repairBoxPrefab, Vector3.zero, Quaternion.identity);
            // If the pool returns null, this entry is skipped and the loop asks for the next one.
            if (go == null)
            {
                continue;
            }
            go.transform.parent = Game.Instance.LevelRootTransform;
            // The pattern's distance is a run distance, so BaseDistance is subtracted to get the
            // level-root z. For example, distance 1050 with BaseDistance 1000 gives local z 50.
            go.transform.localPosition = new Vector3(spawn.X, 0.5f, distance - car.SelfCarState.BaseDistance);
            Pickup pickup = new Pickup();
            pickup.GO = go;
            pickup.Type = spawn.Type;
            _pickups.Add(pickup);
        }
        Vector3 carPos = car.transform.localPosition;
        // The loop walks backwards so that RemoveAt never shifts an entry still to be visited.
        for (int i = _pickups.Count - 1; i >= 0; i--)
        {
            Pickup pickup = _pickups[i];
            // A pickup destroyed elsewhere is dropped from the list.
            if (pickup.GO == null)
            {
                _pickups.RemoveAt(i);
                continue;
            }
            Vector3 d = pickup.GO.transform.localPosition - carPos;
            // The reach test is a box in level-root space, not a distance. For example, the car at
            // x 0 and a box at x 2, z 1 ahead is inside the default reach of 2.5 by 2.
            if (Mathf.Abs(d.x) < _pickupReachX && Mathf.Abs(d.z) < _pickupReachZ)
            {
                Use(car, pickup.Type);
                Spawner.Destroy(pickup.GO);
                _pickups.RemoveAt(i);
            }
            else if (d.z < -Level.CLEAR_BEHIND)
            {
                // The car has passed more than CLEAR_BEHIND beyond this pickup without taking it,
                // so it goes back to the pool.
                Spawner.Destroy(pickup.GO);
                _pickups.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Nitro turns on the NOS effect and starts the nitro timer. Any other type repairs by
    /// _repairHP, which Repair caps at max HP.
    /// </summary>
    private void Use(CarController car, CollectiblesType type)
    {
        if (type == CollectiblesType.NitroBox)
        {
            car.PrepareNOSEffect(true);
            car.SelfCarState.UseNitrogen();
        }
        else
        {
            car.SelfCarState.Repair(_repairHP);
        }
        HUDManager.Instance.ShowPowerupIcon(type);
        if (_pickupSfx != null)
        {
            _pickupSfx.Play();
        }
    }
}
