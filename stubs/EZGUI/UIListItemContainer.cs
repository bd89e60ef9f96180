// Stand-in for the EZ GUI UI kit's UIListItemContainer (not the real kit).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scroll-list item made of several objects. The objects added as children are the ones the list
/// clips and shows with the item.
/// </summary>
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
    readonly List<GameObject> _children = new List<GameObject>();

    public IList<GameObject> Children
    {
        get { return _children; }
    }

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
