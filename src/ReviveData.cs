using UnityEngine;

/// <summary>
/// Hard-currency cost of each successive revive (Resources/ReviveData.json); the last entry repeats.
/// </summary>
public class ReviveData : ScriptableObject
{
    public int[] _costList;
}
