using UnityEngine;

// Hard-currency cost of each successive revive (Resources/ReviveData.json); the last entry repeats.
public class ReviveData : ScriptableObject
{
    public int[] _costList;
}
