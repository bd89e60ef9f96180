using System;

/// <summary>
/// One area of the world and its levels (Resources/Areas.json).
/// </summary>
[Serializable]
public class AreaData
{
    public LevelData[] Levels;
}
