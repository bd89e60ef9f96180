using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug log of run summaries: the current session's list and the list of every run.
/// </summary>
public class StatisticDebugInfo : MonoBehaviour
{
    public enum ListTypes
    {
        Current = 0,
        Total = 1
    }

    private static StatisticDebugInfo _instance;

    private readonly List<string> _current = new List<string>();

    private readonly List<string> _total = new List<string>();

    public static StatisticDebugInfo Instance
    {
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

    private List<string> GetList(ListTypes type)
    {
        return type == ListTypes.Current ? _current : _total;
    }

    public void Add(string line)
    {
        _current.Add(line);
        _total.Add(line);
        Debug.Log("Run: " + line);
    }

    public void Reset(ListTypes type)
    {
        GetList(type).Clear();
    }
}
