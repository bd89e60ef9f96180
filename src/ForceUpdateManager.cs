using System;

// Says whether this build is older than the oldest build still allowed to play. The minimum
// build number comes from the setting GAME_MIN_BUILD_NUMBER (none set: every build is allowed).
public class ForceUpdateManager
{
    private static ForceUpdateManager _instance;

    public static ForceUpdateManager Instance => _instance ?? (_instance = new ForceUpdateManager());

    public bool NeedsUpgrade
    {
        get
        {
            int minimum;
            int current;
            if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_MIN_BUILD_NUMBER"), out minimum))
            {
                return false;
            }
            return int.TryParse(Game.Instance.BuildInfo.BuildNumber, out current) && current < minimum;
        }
    }
}
