using UnityEngine;

// The launch camera: from its start spot it looks at Target (the start ground's look target,
// then the car once the billboard breaks), easing in behind it.
public class CarCameraEffect : MonoBehaviour
{
    public Vector3 _offset = new Vector3(3f, 3f, -9f);

    public float _followRate = 3f;

    private Transform _target;

    private bool _hasStart;

    private Vector3 _startPosition;

    private Quaternion _startRotation;

    private float _blend;

    public Transform Target
    {
        get
        {
            return _target;
        }
        set
        {
            _target = value;
        }
    }

    // Back to the spot the camera had when the effect first ran.
    public void ResetPosition()
    {
        if (!_hasStart)
        {
            _startPosition = transform.localPosition;
            _startRotation = transform.localRotation;
            _hasStart = true;
        }
        transform.localPosition = _startPosition;
        transform.localRotation = _startRotation;
    }

    public void SetTarget(Transform target, bool setPosImmediately)
    {
        _target = target;
        if (setPosImmediately && target != null)
        {
            transform.position = target.position + _offset;
            transform.rotation = Quaternion.LookRotation(target.position - transform.position);
            _blend = 1f;
        }
    }

    // Restarts the ease-in toward the target.
    public void Reset()
    {
        _blend = 0f;
    }

    void LateUpdate()
    {
        // Once the run camera has taken over, it alone moves the camera.
        CarCamera carCamera = GetComponent<CarCamera>();
        if (_target == null || (carCamera != null && carCamera.enabled))
        {
            return;
        }
        _blend = Mathf.Min(1f, _blend + Time.deltaTime);
        Vector3 desired = _target.position + _offset;
        transform.position = Vector3.Lerp(transform.position, desired, Mathf.Min(1f, _followRate * Time.deltaTime * _blend + 0.01f));
        transform.rotation = Quaternion.LookRotation(_target.position - transform.position);
    }
}
