using System;

/// <summary>
/// Switches that change how the run plays.
/// </summary>
[Serializable]
public class GameConfigData
{
    /// <summary>
    /// When on, the car's guns aim at the nearest target on either side; when off they only hit
    /// what is straight ahead (see FireControlSystem).
    /// </summary>
    public bool _smartMachineGun;
}
