// Stand-in for the game-center plug-in (not the real plug-in): no player ever signs in.
using System;

public static class GameCenterManager
{
    public static event Action playerAuthenticated;
}
