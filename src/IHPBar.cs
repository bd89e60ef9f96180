using UnityEngine;

// Something HPBarManager draws an HP bar for.
public interface IHPBar
{
    // HP as a fraction of the maximum, 0..1.
    float GetHP01();

    // World position of the bar.
    Vector3 GetHPBarPosition();
}
