using System;

/// <summary>
/// The helicopter's damage position: the child named _name where the broken smoke sits, and the
/// data of the SpawnObject put on it.
/// </summary>
[Serializable]
public class DamagePosObject
{
    public string _name;

    public SpawnObjectData _spawnObjectData;
}
