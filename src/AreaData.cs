using System;

// One area of the world and its levels (Resources/Areas.json).
[Serializable]
public class AreaData
{
    public LevelData[] Levels;
}
