using UnityEngine;

// One reward of a chest or buff item: its kind and strength. The display name is the object's name.
public class ChestRewardData : ScriptableObject
{
    public ChestRewardTypes Type;
    public float Buffer1;
}
