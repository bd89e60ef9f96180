/*
 * Counts run events in public fields and per-type arrays, all cleared together by ResetCounters.
 * OnPlayerDeath stores the death type and writes a one-line summary to StatisticDebugInfo, summing
 * the death counters of every aircraft type into one helicopter total.
 */
using System;
using UnityEngine;

// Counters of the current run: helicopters born and killed by type, mutant kills, coins, best
// combo, and how the car died.
public class StatisticsManager : MonoBehaviour
{
    private static StatisticsManager _instance;

    /// <summary>
    /// One slot per AircraftTypes value, sized from the enum's value count when the component is
    /// created.
    /// </summary>
    private int[] _aircraftBornCounters = new int[Enum.GetValues(typeof(AircraftTypes)).Length];

    private int[] _aircraftDeathCounters = new int[Enum.GetValues(typeof(AircraftTypes)).Length];

    /// <summary>
    /// Holds PlayerDeathType.Count until OnPlayerDeath records a death, and again after
    /// ResetCounters.
    /// </summary>
    private PlayerDeathType _deathType = PlayerDeathType.Count;

    public int MutantKillCounter;

    public int CoinCounter;

    public int MaxCombo;

    public static StatisticsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UnityEngine.Object.FindObjectOfType(typeof(StatisticsManager)) as StatisticsManager;
            }
            return _instance;
        }
    }

    // Indexed by (int)AircraftTypes.
    public int[] AircraftBornCounters => _aircraftBornCounters;

    /// <summary>
    /// Returns the live array, not a copy, so a caller's writes change the counts.
    /// </summary>
    public int[] AircraftDeathCounters => _aircraftDeathCounters;

    public PlayerDeathType DeathType
    {
        get
        {
            return _deathType;
        }
        set
        {
            _deathType = value;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void ResetCounters()
    {
        // Zeroed in place, so arrays already handed out by the properties keep showing the current
        // counts.
        Array.Clear(_aircraftBornCounters, 0, _aircraftBornCounters.Length);
        Array.Clear(_aircraftDeathCounters, 0, _aircraftDeathCounters.Length);
        MutantKillCounter = 0;
        CoinCounter = 0;
        MaxCombo = 0;
        _deathType = PlayerDeathType.Count;
    }

    // The car died: record how, and log the run so far.
    public void OnPlayerDeath(PlayerDeathType type, float distance)
    {
        _deathType = type;
        int helicopters = 0;
        foreach (int n in _aircraftDeathCounters)
        {
            helicopters += n;
        }
        // Distance is floored to whole units, e.g. 153.9 prints as 153; a StatisticDebugInfo must
        // exist in the scene.
        StatisticDebugInfo.Instance.Add("death=" + type + " distance=" + Mathf.FloorToInt(distance) + " kills=" + MutantKillCounter + " helicopters=" + helicopters + " coins=" + CoinCounter + " combo=" + MaxCombo);
    }
}
