using System;

/// <summary>
/// Inspector slot on Game for project-wide configuration; the game reads nothing from it.
/// </summary>
[Serializable]
public class GameConfiguration
{
}
