// What ended the player's run. Count means the car has not died yet.
public enum PlayerDeathType
{
    Mutant = 0,
    Explosion = 1,
    Obstacle = 2,
    Helicopter = 3,
    Count = 4
}
