using UnityEngine;

// The run camera: follows Target; pulls back while a helicopter is ahead; shakes on impacts.
public class CarCamera : MonoBehaviour
{
    // Culling masks for the run and for the main menu.
    public int _normalLayer = -1;

    public int _mainMenuLayer = -1;

    public Vector3 _offset = new Vector3(0f, 5f, -10f);

    public Vector3 _helicopterOffset = new Vector3(0f, 8f, -14f);

    public float _lookAhead = 10f;

    public float _followRate = 5f;

    public float _shakeTime = 0.4f;

    private Transform _target;

    private float _shakeAmplitude = 0.3f;

    private float _shakeLeft;

    private bool _shaking;

    private bool _forHelicopter;

    private bool _catchingUp;

    private bool _hasShakeBase;

    private Vector3 _shakeBase;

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

    public float ShakeAmplitude
    {
        get
        {
            return _shakeAmplitude;
        }
        set
        {
            _shakeAmplitude = value;
        }
    }

    // Back to the normal view, shake stopped, placed at once behind the target.
    public void Reset()
    {
        _forHelicopter = false;
        _shaking = false;
        _shakeLeft = 0f;
        _hasShakeBase = false;
        _catchingUp = false;
        if (_target != null)
        {
            transform.position = _target.position + _offset;
            transform.rotation = Quaternion.LookRotation(_target.position + Vector3.forward * _lookAhead - transform.position);
        }
    }

    // Takes over from where the camera is now (the end of the launch), easing in behind the
    // target instead of jumping there.
    public void ContinueMove()
    {
        _catchingUp = true;
    }

    public void SetForHelicopter()
    {
        _forHelicopter = true;
    }

    public void Shake()
    {
        _shaking = true;
        _shakeLeft = _shakeTime;
    }

    public void StopShake()
    {
        _shaking = false;
        _shakeLeft = 0f;
        if (_hasShakeBase)
        {
            transform.localPosition = _shakeBase;
            _hasShakeBase = false;
        }
    }

    // One shake step around the position the camera had when the shake began.
    public void UpdateShakeMainMenu()
    {
        if (!_shaking)
        {
            return;
        }
        if (!_hasShakeBase)
        {
            _shakeBase = transform.localPosition;
            _hasShakeBase = true;
        }
        transform.localPosition = _shakeBase + ShakeOffset();
    }

    private Vector3 ShakeOffset()
    {
        return new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * _shakeAmplitude;
    }

    void LateUpdate()
    {
        if (_target == null)
        {
            return;
        }
        Vector3 desired = _target.position + (_forHelicopter ? _helicopterOffset : _offset);
        Vector3 position = Vector3.Lerp(transform.position, desired, Mathf.Min(1f, _followRate * Time.deltaTime));
        // Keep up with the car along the road (eased while catching up).
        if (!_catchingUp || Mathf.Abs(position.z - desired.z) < 0.5f)
        {
            _catchingUp = false;
            position.z = desired.z;
        }
        transform.rotation = Quaternion.LookRotation(_target.position + Vector3.forward * _lookAhead - position);
        if (_shaking)
        {
            _shakeLeft -= Time.deltaTime;
            if (_shakeLeft <= 0f)
            {
                _shaking = false;
            }
            else
            {
                position += ShakeOffset();
            }
        }
        transform.position = position;
    }
}
