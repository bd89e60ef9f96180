using System;

// Where helicopters come: run distances at which AircraftManager sends one in.
[Serializable]
public class AircraftLevel
{
    public float[] AircraftBornPoints;
}
