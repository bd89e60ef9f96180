using UnityEngine;

// The light beams behind an opened chest. They turn slowly while shown.
public class SpotlightsUI : MonoBehaviour
{
    public float _degreesPerSecond = 30f;

    void Update()
    {
        transform.localRotation = Quaternion.Euler(0f, 0f, Time.time * _degreesPerSecond);
    }
}
