using UnityEngine;

/// <summary>
/// The Resources path of the prefab this object was made from, so SaveUtils can instantiate it
/// again on load.
/// </summary>
public class PrefabName : MonoBehaviour
{
    public string Name;
}
