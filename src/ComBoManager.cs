/*
 * AddKill is called once per kill, and UpdateRun counts the chain's timer down each run frame.
 * StatisticsManager keeps the longest chain seen. Reset clears both the count and the timer for a
 * new run.
 */
using UnityEngine;

// Kill combos: kills less than _comboTime apart chain; every _cheerEvery kills in a chain the
// driver cheers.
public class ComBoManager : MonoBehaviour
{
    private static ComBoManager _instance;

    public float _comboTime = 2f;

    public int _cheerEvery = 5;

    private int _combo;

    private float _timeLeft;

    public static ComBoManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(ComBoManager)) as ComBoManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Reset()
    {
        _combo = 0;
        _timeLeft = 0f;
    }

    public void AddKill()
    {
        // A kill while the timer is still running extends the chain; otherwise the chain restarts
        // at 1. For example, kills at 0 s and 1.5 s give 2, and a third at 4 s gives 1.
        _combo = _timeLeft > 0f ? _combo + 1 : 1;
        _timeLeft = _comboTime;
        if (_combo > StatisticsManager.Instance.MaxCombo)
        {
            StatisticsManager.Instance.MaxCombo = _combo;
        }
        // With _cheerEvery 5, the cheer plays at the 5th, 10th and 15th kill of a chain.
        if (_combo % _cheerEvery == 0)
        {
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenKillMore();
            }
        }
    }

    // One frame of the run (called by Level.Update).
    public void UpdateRun()
    {
        if (_timeLeft > 0f)
        {
            _timeLeft -= Time.deltaTime;
            if (_timeLeft <= 0f)
            {
                _combo = 0;
            }
        }
    }
}
