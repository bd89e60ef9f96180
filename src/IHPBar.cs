using UnityEngine;

/// <summary>
/// Something HPBarManager draws an HP bar for.
/// </summary>
public interface IHPBar
{
    /// <summary>
    /// HP as a fraction of the maximum, 0..1.
    /// </summary>
    float GetHP01();

    /// <summary>
    /// World position of the bar.
    /// </summary>
    Vector3 GetHPBarPosition();
}
