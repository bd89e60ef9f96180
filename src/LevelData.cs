using System;
using UnityEngine;

// Everything a level places along the road. Distances are in units along +z from the run start.
[Serializable]
public class LevelData
{
    [Serializable]
    public class CornerData
    {
        public float Distance;

        // Length of the live corner zone, starting at Distance.
        public float Length;

        public TurnTypes Type;
    }

    [Serializable]
    public class ObstacleData
    {
        public float Distance;

        public float X;

        public int Mass;
    }

    // Corners and obstacles repeat every _loopLength units (0: they do not repeat).
    public float _loopLength;

    public CornerData[] Corners;

    public ObstacleData[] Obstacles;

    public AircraftLevel AircraftLevel;

    public LootLevel LootLevel;

    public MutantLevel MutantLevel;

    public CollectiblesLevel CollectiblesLevelData;

    public SpecialLevel SpecialLevel;

    [Late]
    public GameObject _startGround;

    public string _startGroundId;

    public GameObject StartGround => AssetId.Resolve<GameObject>(_startGround, _startGroundId);
}
