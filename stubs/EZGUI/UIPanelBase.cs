// Stand-in for the EZ GUI UI kit's UIPanelBase (not the real kit).
using System.Collections.Generic;
using UnityEngine;

// Transitions.list is indexed by SHOW_MODE; temporary delegates run once, when the next transition ends.
public abstract class UIPanelBase : MonoBehaviour
{
    public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

    public int index;
    public bool deactivateAllOnDismiss;

    TransitionCompleteDelegate _tempTransitionDelegate;
    EZTransition _transition;
    UIPanelManager.SHOW_MODE _mode;
    List<EZAnimation> _animations;

    public abstract EZTransitionList Transitions { get; }

    public bool IsTransitioning
    {
        get { return _transition != null; }
    }

    public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
    {
        _tempTransitionDelegate += del;
    }

    public void BringIn()
    {
        StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }

    public void Dismiss()
    {
        StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
    }

    public void StartTransition(UIPanelManager.SHOW_MODE mode)
    {
        if (_transition != null)
        {
            // Ends the previous transition without its delegates; they wait for this one.
            EZAnimation[] previous = _animations.ToArray();
            _animations.Clear();
            _transition = null;
            foreach (EZAnimation anim in previous)
            {
                anim.End();
            }
        }

        if (IsBringIn(mode) && deactivateAllOnDismiss && !gameObject.active)
        {
            gameObject.SetActiveRecursively(true);
        }

        _transition = Transitions.list[(int)mode];
        _mode = mode;
        _animations = new List<EZAnimation>();
        foreach (AnimParams param in _transition.animParams)
        {
            _animations.Add(param.Start(gameObject, OnAnimationDone));
        }
        if (_animations.Count == 0)
        {
            TransitionDone();
        }
    }

    internal void EndTransition()
    {
        if (_transition == null)
        {
            return;
        }
        foreach (EZAnimation anim in _animations.ToArray())
        {
            anim.End();
        }
    }

    void OnAnimationDone(EZAnimation anim)
    {
        if (_animations.Remove(anim) && _animations.Count == 0)
        {
            TransitionDone();
        }
    }

    void TransitionDone()
    {
        EZTransition transition = _transition;
        _transition = null;
        if (!IsBringIn(_mode) && deactivateAllOnDismiss)
        {
            gameObject.SetActiveRecursively(false);
        }
        TransitionCompleteDelegate del = _tempTransitionDelegate;
        _tempTransitionDelegate = null;
        if (del != null)
        {
            del(this, transition);
        }
    }

    static bool IsBringIn(UIPanelManager.SHOW_MODE mode)
    {
        return mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack;
    }
}
