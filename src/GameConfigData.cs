using System;

// Switches that change how the run plays.
[Serializable]
public class GameConfigData
{
    // When on, the car's guns aim at the nearest target on either side; when off they only hit
    // what is straight ahead (see FireControlSystem).
    public bool _smartMachineGun;
}
