using UnityEngine;

// Tracks the level's bonus stretches: while the car is inside one, loot is worth more.
public class SpecialLevelManager : MonoBehaviour
{
    private static SpecialLevelManager _instance;

    private SpecialLevel _level;

    private bool _inBonusZone;

    public static SpecialLevelManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(SpecialLevelManager)) as SpecialLevelManager;
            }
            return _instance;
        }
    }

    // Multiplier for loot picked up now.
    public int CoinMultiplier => _inBonusZone && _level._coinMultiplier > 1 ? _level._coinMultiplier : 1;

    void Awake()
    {
        _instance = this;
    }

    public void Init(SpecialLevel level)
    {
        _level = level;
    }

    public void Reset()
    {
        _inBonusZone = false;
    }

    // One frame of the run (called by Level.Update).
    public void UpdateRun()
    {
        _inBonusZone = false;
        if (_level == null || _level._bonusZoneStarts == null)
        {
            return;
        }
        float distance = Game.Instance.Player.SelfCarState.Distance;
        foreach (float start in _level._bonusZoneStarts)
        {
            if (distance >= start && distance < start + _level._bonusZoneLength)
            {
                _inBonusZone = true;
                return;
            }
        }
    }
}
