// Stand-in for the EZ GUI UI kit's UIPanelManager (not the real kit).
using System.Collections.Generic;
using UnityEngine;

// Shows one of its panels (sorted by index) at a time.
public class UIPanelManager : MonoBehaviour
{
    public enum MENU_DIRECTION
    {
        Forwards,
        Backwards
    }

    public enum SHOW_MODE
    {
        BringInForward,
        BringInBack,
        DismissForward,
        DismissBack
    }

    readonly List<UIPanelBase> _panels = new List<UIPanelBase>();
    UIPanelBase _currentPanel;

    public UIPanelBase CurrentPanel
    {
        get { return _currentPanel; }
    }

    public void AddChild(GameObject go)
    {
        UIPanelBase panel = go.GetComponent<UIPanelBase>();
        if (panel == null)
        {
            return;
        }
        if (_panels.Contains(panel))
        {
            return;
        }
        int at = 0;
        while (at < _panels.Count && _panels[at].index <= panel.index)
        {
            at++;
        }
        _panels.Insert(at, panel);
    }

    public void BringIn(UIPanelBase panel, MENU_DIRECTION dir)
    {
        bool forward = dir == MENU_DIRECTION.Forwards;
        if (_currentPanel != null && _currentPanel != panel)
        {
            _currentPanel.StartTransition(forward ? SHOW_MODE.DismissForward : SHOW_MODE.DismissBack);
        }
        _currentPanel = panel;
        panel.StartTransition(forward ? SHOW_MODE.BringInForward : SHOW_MODE.BringInBack);
    }

    public void BringInImmediate(UIPanelBase panel, MENU_DIRECTION dir)
    {
        UIPanelBase previous = _currentPanel;
        BringIn(panel, dir);
        if (previous != null && previous != panel)
        {
            previous.EndTransition();
        }
        panel.EndTransition();
    }

    public bool MoveForward()
    {
        int at = CurrentPosition();
        if (at + 1 >= _panels.Count)
        {
            return false;
        }
        BringIn(_panels[at + 1], MENU_DIRECTION.Forwards);
        return true;
    }

    public bool MoveBack()
    {
        int at = CurrentPosition();
        if (at <= 0)
        {
            return false;
        }
        BringIn(_panels[at - 1], MENU_DIRECTION.Backwards);
        return true;
    }

    int CurrentPosition()
    {
        return _currentPanel == null ? -1 : _panels.IndexOf(_currentPanel);
    }
}
