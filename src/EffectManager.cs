/*
 * Init must run before Play: it maps each prefab's name to the prefab, so Play finds nothing until
 * then. Play spawns the effect and records when it expires. Update then hands expired or
 * already-destroyed instances back to Spawner.
 */
using System.Collections.Generic;
using UnityEngine;

// One-shot effects by name (explosions, blood): spawned from the pool and returned after their
// lifetime.
public class EffectManager : MonoBehaviour
{
    private static EffectManager _instance;

    public GameObject[] _effectPrefabs;

    public float _lifeTime = 1.5f;

    /// <summary>
    /// Keys are prefab names; with two prefabs of the same name, the later one in _effectPrefabs
    /// wins.
    /// </summary>
    private readonly Dictionary<string, GameObject> _byName = new Dictionary<string, GameObject>();

    /// <summary>
    /// Each entry pairs a spawned instance with its expiry time, Time.time at play plus _lifeTime.
    /// </summary>
    private readonly List<KeyValuePair<GameObject, float>> _playing = new List<KeyValuePair<GameObject, float>>();

    public static EffectManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(EffectManager)) as EffectManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Init()
    {
        _byName.Clear();
        foreach (GameObject prefab in _effectPrefabs)
        {
            _byName[prefab.name] = prefab;
        }
        _playing.Clear();
    }

    public void Play(string name, Vector3 position)
    {
        GameObject prefab;
        // An unknown name plays nothing.
        if (!_byName.TryGetValue(name, out prefab))
        {
            return;
        }
        GameObject go = Spawner.Spawn(prefab, position, Quaternion.identity);
        _playing.Add(new KeyValuePair<GameObject, float>(go, Time.time + _lifeTime));
    }

    void Update()
    {
        // With _lifeTime 1.5, an effect played at 10 s is returned on the first frame at or after
        // 11.5 s. The loop walks backwards so RemoveAt is safe.
        for (int i = _playing.Count - 1; i >= 0; i--)
        {
            if (_playing[i].Key == null || Time.time >= _playing[i].Value)
            {
                Spawner.Destroy(_playing[i].Key);
                _playing.RemoveAt(i);
            }
        }
    }
}
