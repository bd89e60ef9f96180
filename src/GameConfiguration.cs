using System;

// Inspector slot on Game for project-wide configuration; the game reads nothing from it.
[Serializable]
public class GameConfiguration
{
}
