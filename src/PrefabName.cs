using UnityEngine;

// The Resources path of the prefab this object was made from, so SaveUtils can instantiate it
// again on load.
public class PrefabName : MonoBehaviour
{
    public string Name;
}
