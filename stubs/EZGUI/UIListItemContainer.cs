// Stand-in for the EZ GUI UI kit's UIListItemContainer (not the real kit).
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
    readonly List<GameObject> _children = new List<GameObject>();

    public void AddChild(GameObject go)
    {
        if (!_children.Contains(go))
        {
            _children.Add(go);
        }
    }

    public void RemoveChild(GameObject go)
    {
        _children.Remove(go);
    }
}
