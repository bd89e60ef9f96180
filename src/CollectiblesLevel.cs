using System;

// Pickups on the road; they repeat every _loopLength units.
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
