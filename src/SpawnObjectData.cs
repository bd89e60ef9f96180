using System;

// What a SpawnObject point spawns; the game reads nothing from it yet.
[Serializable]
public class SpawnObjectData
{
}
