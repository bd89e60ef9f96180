using System;
using UnityEngine;

/// <summary>
/// Everything a level places along the road. Distances are in units along +z from the run start.
/// </summary>
[Serializable]
public class LevelData
{
    [Serializable]
    public class CornerData
    {
        public float Distance;

        /// <summary>
        /// Length of the live corner zone, starting at Distance.
        /// </summary>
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

    /// <summary>
    /// Corners and obstacles repeat every _loopLength units (0: they do not repeat).
    /// </summary>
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
