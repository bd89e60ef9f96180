/*
 * Keeps every live mutant of the run in _mutantInfos. Init builds a PatternLoopManager over the
 * level's spawn distances, and each UpdateRun creates every spawn that has come within
 * Level.SPAWN_AHEAD of the car, steps each mutant and removes those left behind. _slots records
 * which car anchors are held: a mounting mutant takes one through TakeSlot and returns it through
 * FreeSlot when it dies. Reset destroys all mutants, rewinds the pattern and frees the anchors.
 * Init must come before UpdateRun or GenerateTrailerMutants.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Places the level's mutants ahead of the car, steps them each frame of the run, hands out the
// anchors on the car they mount, and clears them away behind the car.
public class MutantManager : MonoBehaviour
{
    private static MutantManager _instance;

    public GameObject _mutantPrefab;

    // Anchors on the car a mutant can hold.
    public int _slotCount = 3;

    public SfxPlayer _dieSfx;

    private readonly List<MutantInfo> _mutantInfos = new List<MutantInfo>();

    private CarState _playerState;

    private MutantLevel _level;

    private PatternLoopManager _pattern;

    /// <summary>
    /// Starts empty, so TakeSlot returns 0 (no anchor) until InitSlot sizes it to _slotCount.
    /// </summary>
    private bool[] _slots = new bool[0];

    public static MutantManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(MutantManager)) as MutantManager;
            }
            return _instance;
        }
    }

    public List<MutantInfo> MutantInfos => _mutantInfos;

    public CarState PlayerState
    {
        get
        {
            return _playerState;
        }
        set
        {
            _playerState = value;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void InitSlot()
    {
        _slots = new bool[_slotCount];
    }

    public void Init(MutantLevel level)
    {
        _level = level;
        // A level with no spawn list gives a null distance array, which PatternLoopManager turns
        // into an empty pattern.
        _pattern = new PatternLoopManager(level.Spawns?.Select(s => s.Distance).ToArray(), level._loopLength);
    }

    public void Reset()
    {
        foreach (MutantInfo info in _mutantInfos)
        {
            Spawner.Destroy(info.MutantGO);
        }
        _mutantInfos.Clear();
        if (_pattern != null)
        {
            _pattern.Reset();
        }
        InitSlot();
    }

    // The mutants standing beyond the billboard when the car launches.
    public void GenerateTrailerMutants()
    {
        MutantData data = FindType(_level._trailerMutant);
        if (data == null)
        {
            return;
        }
        for (int i = 0; i < _level._trailerCount; i++)
        {
            // The mutants alternate sides and stand 10 units apart from z 15 on: mutant 0 at x
            // -1.5, z 15; mutant 1 at x 1.5, z 25; mutant 2 at x -1.5, z 35.
            Spawn(data, new Vector3(i % 2 == 0 ? -1.5f : 1.5f, 0f, 15f + 10f * i));
        }
    }

    // One frame of the run (called by Level.Update).
    public void UpdateRun()
    {
        // No player (it is being replaced): nothing to run at.
        if (_playerState == null)
        {
            return;
        }
        CarController car = Game.Instance.Player;
        float carZ = car.transform.localPosition.z;
        int index;
        float distance;
        // The loop drains every spawn now in reach, so a long frame can create several at once. A
        // pattern distance is a run distance, so BaseDistance is subtracted to get a local z under
        // the level root.
        while (_pattern.Next(car.SelfCarState.Distance + Level.SPAWN_AHEAD, out index, out distance))
        {
            MutantLevel.MutantSpawn spawn = _level.Spawns[index];
            MutantData data = FindType(spawn._name);
            if (data != null)
            {
                Spawn(data, new Vector3(spawn.X, 0f, distance - car.SelfCarState.BaseDistance));
            }
        }
        // The walk runs backwards so that RemoveAt does not skip the next entry. Entries whose
        // GameObject was destroyed elsewhere are dropped.
        for (int i = _mutantInfos.Count - 1; i >= 0; i--)
        {
            MutantInfo info = _mutantInfos[i];
            if (info.MutantGO == null)
            {
                _mutantInfos.RemoveAt(i);
                continue;
            }
            info.Mutant.UpdateRun(car);
            // Mounted mutants ride on the car and are never cleared, whatever their z.
            if (!info.Mutant.IsMountOnCar && info.MutantGO.transform.localPosition.z < carZ - Level.CLEAR_BEHIND)
            {
                Spawner.Destroy(info.MutantGO);
                _mutantInfos.RemoveAt(i);
            }
        }
    }

    // A free anchor (1 and up), taken; 0 when all are held.
    public float TakeSlot()
    {
        for (int i = 0; i < _slots.Length; i++)
        {
            if (!_slots[i])
            {
                _slots[i] = true;
                // Anchors are numbered from 1 so that 0 can mean none: index 0 is anchor 1.
                return i + 1;
            }
        }
        return 0f;
    }

    public void FreeSlot(float anchor)
    {
        // Rounds the float anchor back to an index. Anchor 0 or an out-of-range anchor changes
        // nothing.
        int i = Mathf.RoundToInt(anchor) - 1;
        if (i >= 0 && i < _slots.Length)
        {
            _slots[i] = false;
        }
    }

    // Where an anchor sits on the car: spread across the roof.
    public Vector3 SlotPosition(float anchor)
    {
        // Anchor 1 sits at x -1, anchor 2 at 0 and anchor 3 at 1.
        return new Vector3(-1f + (anchor - 1f), 1.2f, -0.5f);
    }

    // Throws the mutant holding the first anchor off the car (it dies on the road).
    public void ShakeOff()
    {
        Mutant thrown = null;
        foreach (MutantInfo info in _mutantInfos)
        {
            // Among the mounted mutants, the one with the lowest anchor number is picked.
            if (info.Mutant.IsMountOnCar && (thrown == null || info.Mutant.AnchorPos < thrown.AnchorPos))
            {
                thrown = info.Mutant;
            }
        }
        if (thrown != null)
        {
            // Damage equal to its HP takes HP to 0, so Die runs and the kill is counted as usual.
            thrown.OnDamage(thrown.HP);
        }
    }

    public void OnMutantKilled(Mutant mutant)
    {
        // Every kill, whether mounted or not, comes through here: counters, combo, a loot roll at
        // the mutant's position, the effect and the sound.
        StatisticsManager.Instance.MutantKillCounter++;
        ComBoManager.Instance.AddKill();
        LootManager.Instance.OnDeathMessage(mutant.transform.position, mutant.Distance);
        EffectManager.instance.Play("MutantDie", mutant.transform.position);
        if (_dieSfx != null)
        {
            _dieSfx.Play();
        }
        if (mutant.Data.Type == MutantTypes.ThickArmor)
        {
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenKillBig();
            }
        }
    }

    private void Spawn(MutantData data, Vector3 localPosition)
    {
        GameObject go = Spawner.Spawn(_mutantPrefab, Vector3.zero, Quaternion.identity);
        go.name = data._name;
        go.transform.parent = Game.Instance.LevelRootTransform;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = Quaternion.identity;
        MutantInfo info = new MutantInfo(go);
        info.Mutant.Init(data);
        _mutantInfos.Add(info);
    }

    private MutantData FindType(string name)
    {
        if (_level == null || _level.Types == null)
        {
            return null;
        }
        // Types are matched by _name and the first match wins. An unknown name gives null, which
        // callers skip.
        foreach (MutantData data in _level.Types)
        {
            if (data._name == name)
            {
                return data;
            }
        }
        return null;
    }
}
