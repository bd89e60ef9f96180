/*
 * Drives one run of a level. Each Update first moves the player car, then places obstacles up to
 * SPAWN_AHEAD past the car's distance and removes those more than CLEAR_BEHIND behind it. It then
 * steps the other run managers in a fixed order. Obstacle slots come from a PatternLoopManager
 * given the obstacle distances and the loop length, and Reset clears placed obstacles and restarts
 * the pattern for a new run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A running level. Update, called by Game every frame of GS_Play, moves the car and steps the
// level's managers; obstacles from the level data are placed as the car comes near.
public class Level
{
    // How far ahead of the car things are placed.
    public const float SPAWN_AHEAD = 120f;

    // How far behind the car things are cleared away.
    public const float CLEAR_BEHIND = 20f;

    private readonly LevelData _data;

    private readonly PatternLoopManager _obstaclePattern;

    private readonly List<GameObject> _obstacles = new List<GameObject>();

    private bool _isHelicopterActive;

    public Level(LevelData data)
    {
        _data = data;
        // A level with no obstacles passes a null array, because ?. covers the whole Select and
        // ToArray chain.
        _obstaclePattern = new PatternLoopManager(data.Obstacles?.Select(o => o.Distance).ToArray(), data._loopLength);
    }

    public bool IsHelicopterActive
    {
        get
        {
            return _isHelicopterActive;
        }
        set
        {
            _isHelicopterActive = value;
        }
    }

    public void Reset()
    {
        _isHelicopterActive = false;
        _obstaclePattern.Reset();
        foreach (GameObject go in _obstacles)
        {
            Spawner.Destroy(go);
        }
        _obstacles.Clear();
    }

    public void Update()
    {
        CarController player = Game.Instance.Player;
        // The car moves first, so the obstacle window and the cleanup below use this frame's
        // distance and position.
        player.UpdateRun();
        UpdateObstacles(player.SelfCarState.Distance);
        MutantManager.Instance.UpdateRun();
        CollectiblesManager.Instance.UpdateRun();
        LootManager.Instance.UpdateRun();
        SpecialLevelManager.Instance.UpdateRun();
        ComBoManager.Instance.UpdateRun();
        Game.Instance.Fcs.UpdateRun();
    }

    // The corner whose live zone contains distance, or null.
    public LevelData.CornerData GetCorner(float distance)
    {
        if (_data.Corners == null || _data.Corners.Length == 0)
        {
            return null;
        }
        float d = distance;
        if (_data._loopLength > 0f)
        {
            // Looping levels fold the distance into one loop: with loop length 1000, distance 2350
            // is checked as 350, so a corner at 300 with length 100 matches.
            d = distance % _data._loopLength;
        }
        foreach (LevelData.CornerData corner in _data.Corners)
        {
            if (d >= corner.Distance && d < corner.Distance + corner.Length)
            {
                return corner;
            }
        }
        return null;
    }

    private void UpdateObstacles(float distance)
    {
        GameObject prefab = AssetId.Resolve<GameObject>(null, "Obstacle");
        int index;
        float at;
        // Loops while Next yields another slot before distance + SPAWN_AHEAD, so several obstacles
        // can be placed in one frame; index picks the ObstacleData and at becomes the local z
        // below.
        while (_obstaclePattern.Next(distance + SPAWN_AHEAD, out index, out at))
        {
            LevelData.ObstacleData data = _data.Obstacles[index];
            GameObject go = Spawner.Spawn(prefab, Vector3.zero, Quaternion.identity);
            if (go == null)
            {
                continue;
            }
            go.transform.parent = Game.Instance.LevelRootTransform;
            // Subtracting the car's BaseDistance puts z in the level root's local space, the same
            // space as the player z used for cleanup below.
            go.transform.localPosition = new Vector3(data.X, 0f, at - Game.Instance.Player.SelfCarState.BaseDistance);
            ObstacleController obstacle = go.GetComponent<ObstacleController>();
            obstacle.Mass = data.Mass;
            obstacle.ResetState();
            _obstacles.Add(go);
        }
        float behind = Game.Instance.Player.transform.localPosition.z - CLEAR_BEHIND;
        // Walks backwards so RemoveAt does not skip the next entry; objects already destroyed
        // compare equal to null and are dropped as well.
        for (int i = _obstacles.Count - 1; i >= 0; i--)
        {
            if (_obstacles[i] == null || _obstacles[i].transform.localPosition.z < behind)
            {
                Spawner.Destroy(_obstacles[i]);
                _obstacles.RemoveAt(i);
            }
        }
    }
}
