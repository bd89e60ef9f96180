using System.Collections.Generic;
using UnityEngine;

// Object pool. Spawn reuses an idle copy of the prefab (or makes one); Destroy parks a spawned
// object inactive under Game's spawn pool root, and destroys anything the pool did not make.
public static class Spawner
{
    private static readonly Dictionary<GameObject, Stack<GameObject>> _idle = new Dictionary<GameObject, Stack<GameObject>>();

    private static readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject go = null;
        Stack<GameObject> idle;
        if (_idle.TryGetValue(prefab, out idle))
        {
            // Pooled copies die with their scene; skip those.
            while (idle.Count > 0 && go == null)
            {
                go = idle.Pop();
            }
        }
        if (go == null)
        {
            go = Object.Instantiate(prefab) as GameObject;
            go.name = prefab.name;
            _prefabOf[go] = prefab;
        }
        go.transform.parent = null;
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActiveRecursively(true);
        return go;
    }

    public static void Destroy(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        GameObject prefab;
        if (!_prefabOf.TryGetValue(go, out prefab) || prefab == null || Game.Instance == null || Game.Instance.SpawnPoolRoot == null)
        {
            _prefabOf.Remove(go);
            Object.Destroy(go);
            return;
        }
        go.SetActiveRecursively(false);
        go.transform.parent = Game.Instance.SpawnPoolRoot;
        Stack<GameObject> idle;
        if (!_idle.TryGetValue(prefab, out idle))
        {
            idle = new Stack<GameObject>();
            _idle[prefab] = idle;
        }
        if (!idle.Contains(go))
        {
            idle.Push(go);
        }
    }
}
