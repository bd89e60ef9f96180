using System;

// What the player needs before buying: a minimum number of stars.
[Serializable]
public class Requirements
{
    [Flags]
    public enum CheckResult
    {
        Success = 0,
        FailedMinimumStar = 1,
    }

    public int _numberOfStar;

    public int NumberOfStar
    {
        get { return _numberOfStar; }
    }
}
