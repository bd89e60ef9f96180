using System;

/// <summary>
/// Where helicopters come: run distances at which AircraftManager sends one in.
/// </summary>
[Serializable]
public class AircraftLevel
{
    public float[] AircraftBornPoints;
}
