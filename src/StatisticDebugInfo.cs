/*
 * Keeps each added line in memory and echoes it to the Unity console with a "Run: " prefix; Reset
 * empties the list for any type passed, as ListTypes has only Current.
 */
using System.Collections.Generic;
using UnityEngine;

// Debug log of the run summaries since the last return to the main menu.
public class StatisticDebugInfo : MonoBehaviour
{
    public enum ListTypes
    {
        Current = 0
    }

    private static StatisticDebugInfo _instance;

    private readonly List<string> _current = new List<string>();

    public static StatisticDebugInfo Instance
    {
        // Falls back to searching the scene when Awake has not run yet.
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(StatisticDebugInfo)) as StatisticDebugInfo;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Add(string line)
    {
        _current.Add(line);
        Debug.Log("Run: " + line);
    }

    public void Reset(ListTypes type)
    {
        _current.Clear();
    }
}
