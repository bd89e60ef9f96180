using System;

/// <summary>
/// What a SpawnObject point spawns; the game reads nothing from it yet.
/// </summary>
[Serializable]
public class SpawnObjectData
{
}
