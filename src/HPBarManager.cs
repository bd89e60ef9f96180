/*
 * Keeps one HP bar object per IHPBar target, built from the prefab for its HPBarType and parented
 * under this object. Every LateUpdate moves each bar to its target's bar position and scales its
 * Fill child by the target's HP fraction. Remove and Clear destroy the bars.
 */
using System.Collections.Generic;
using UnityEngine;

// HP bars of enemies.
public class HPBarManager : MonoBehaviour
{
    private static HPBarManager _instance;

    // Indexed by (int)HPBarType; each has a child named "Fill".
    public GameObject[] _barPrefabs;

    /// <summary>
    /// Keyed by target, so each target holds at most one bar.
    /// </summary>
    private readonly Dictionary<IHPBar, Transform> _bars = new Dictionary<IHPBar, Transform>();

    public static HPBarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(HPBarManager)) as HPBarManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    // Shows a bar for the target; a target that has one keeps it.
    public void Add(IHPBar target, HPBarType type)
    {
        if (_bars.ContainsKey(target))
        {
            return;
        }
        GameObject bar = Object.Instantiate(_barPrefabs[(int)type]) as GameObject;
        bar.transform.parent = transform;
        bar.SetActiveRecursively(true);
        _bars.Add(target, bar.transform);
        // The bar is placed at once, so it never shows at the prefab's position for a frame.
        UpdateBar(target, bar.transform);
    }

    public void Remove(IHPBar target)
    {
        Transform bar;
        if (_bars.TryGetValue(target, out bar))
        {
            Object.Destroy(bar.gameObject);
            _bars.Remove(target);
        }
    }

    public void Clear()
    {
        foreach (Transform bar in _bars.Values)
        {
            Object.Destroy(bar.gameObject);
        }
        _bars.Clear();
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the bars follow where their targets moved this frame.
    /// </summary>
    void LateUpdate()
    {
        foreach (KeyValuePair<IHPBar, Transform> pair in _bars)
        {
            UpdateBar(pair.Key, pair.Value);
        }
    }

    private static void UpdateBar(IHPBar target, Transform bar)
    {
        bar.position = target.GetHPBarPosition();
        // Only x is scaled: an HP fraction of 0.25 leaves the fill at a quarter of its full width.
        bar.FindChild("Fill").localScale = new Vector3(target.GetHP01(), 1f, 1f);
    }
}
