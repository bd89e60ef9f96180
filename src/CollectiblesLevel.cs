using System;

/// <summary>
/// Pickups on the road; they repeat every _loopLength units.
/// </summary>
[Serializable]
public class CollectiblesLevel
{
    [Serializable]
    public class CollectibleSpawn
    {
        public CollectiblesManager.CollectiblesType Type;

        public float Distance;

        public float X;
    }

    public CollectibleSpawn[] Spawns;

    public float _loopLength;
}
