/*
 * Drives one chest: while it is not sliding, its background circle pulses by sampling an animation
 * curve against time. BringIn and Dismiss slide it with position animations and set
 * _isTransitioning, which pauses the pulse. The completion callbacks clear that flag and either
 * snap the chest to its local origin or destroy it through Spawner. Opening a chest passes its
 * index to TaskChestManager, grants the reward and shows the spotlights.
 */
using UnityEngine;

public class ChestUI : MonoBehaviour
{
    public UIButton _button;
    public Transform _itemIconTR;
    public Transform _bgCircle;
    public AnimationCurve _bgScaleCurve;
    public SpotlightsUI _spotLists;

    bool _isTransitioning;
    float _animationOffsetTime;

    private void Awake()
    {
        // Spotlights start hidden and are shown only when a chest is opened.
        _spotLists.gameObject.SetActiveRecursively(false);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!_isTransitioning)
        {
            // The curve is sampled at game time plus _animationOffsetTime, so the circle's x and y
            // scale follow the curve while z stays 1.
            float scale = _bgScaleCurve.Evaluate(Time.time + _animationOffsetTime);
            _bgCircle.localScale = new Vector3(scale, scale, 1f);
        }
    }

    void Open()
    {
        // Open acts only while SelectIndex is -1, so the first chest opened claims the choice and
        // later taps do nothing. _button.Data must hold the chest's index as an int, or the cast
        // throws.
        if (TaskChestManager.Instance.SelectIndex == -1)
        {
            _button.controlIsEnabled = false;
            TaskChestManager.Instance.SelectIndex = (int)_button.Data;
            TaskChestManager.Instance.GiveSelectedReward();

            _spotLists.gameObject.SetActiveRecursively(true);
            TaskChestManager.Instance._openChest.Play();
        }
    }

    public void BringIn(Vector3 startPos)
    {
        transform.localPosition = startPos;
        // Slides to the local origin over 0.3 s after a 0.1 s delay. The object travels in Data so
        // the callback can find it.
        AnimatePosition ani = AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.linear, 0.3f, 0.1f, null, AnimateBringInCompleteDelegate);
        ani.Data = gameObject;
        _isTransitioning = true;
    }

    public void Dismiss(Vector3 targetPos)
    {
        AnimatePosition ani = AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, targetPos, EZAnimation.linear, 0.3f, 0.1f, null, AnimateDismissCompleteDelegate);
        ani.Data = gameObject;
        _isTransitioning = true;
    }

    void AnimateBringInCompleteDelegate(EZAnimation anim)
    {
        _isTransitioning = false;
        GameObject go = (GameObject)anim.Data;
        go.transform.localPosition = Vector3.zero;
    }

    void AnimateDismissCompleteDelegate(EZAnimation anim)
    {
        _isTransitioning = false;
        Spawner.Destroy((GameObject)anim.Data);
    }
}
