// Stand-in for the game-center plug-in (not the real plug-in). No player ever signs in here, so
// playerAuthenticated is never raised.
using System;

public static class GameCenterManager
{
    public static event Action playerAuthenticated;
}
