/*
 * A serializable pair of a name and its SpawnObjectData, edited as data.
 */
using System;

[Serializable]
public class DamagePosObject
{
    public string _name;

    public SpawnObjectData _spawnObjectData;
}
