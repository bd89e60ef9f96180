// Stand-in for the EZ GUI UI kit's UIScrollList (not the real kit).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical list of items under this object. RepositionItems stacks them top-down (each item as
/// tall as its tallest sprite, plus itemSpacing); ScrollPosition (0 top .. 1 bottom) moves them so
/// that the part of the list seen in viewableArea changes.
/// </summary>
public class UIScrollList : MonoBehaviour
{
    public float itemSpacing;
    public Vector2 viewableArea;

    readonly List<IUIListObject> _items = new List<IUIListObject>();
    float _scrollPosition;

    public int Count
    {
        get { return _items.Count; }
    }

    public float ScrollPosition
    {
        get { return _scrollPosition; }
        set
        {
            _scrollPosition = Mathf.Clamp01(value);
            RepositionItems();
        }
    }

    /// <summary>Adds the item at the end, under this list. An object without a list item component gets a UIListItemContainer.</summary>
    public void AddItem(GameObject itemGO)
    {
        UIListItemContainer item = itemGO.GetComponent<UIListItemContainer>();
        if (item == null)
        {
            item = itemGO.AddComponent<UIListItemContainer>();
        }
        itemGO.transform.parent = transform;
        _items.Add(item);
    }

    public IUIListObject GetItem(int index)
    {
        return _items[index];
    }

    public void RepositionItems()
    {
        float contentLength = 0f;
        float[] lengths = new float[_items.Count];
        for (int i = 0; i < _items.Count; i++)
        {
            lengths[i] = ItemLength(_items[i]);
            contentLength += lengths[i] + (i > 0 ? itemSpacing : 0f);
        }

        float offset = _scrollPosition * Mathf.Max(0f, contentLength - viewableArea.y);
        float top = 0f;
        for (int i = 0; i < _items.Count; i++)
        {
            Transform t = _items[i].gameObject.transform;
            t.localPosition = new Vector3(t.localPosition.x, offset - top - lengths[i] * 0.5f, t.localPosition.z);
            top += lengths[i] + itemSpacing;
        }
    }

    /// <summary>Removes every item; destroy also destroys their objects.</summary>
    public void ClearList(bool destroy)
    {
        foreach (IUIListObject item in _items)
        {
            if (destroy && item.gameObject != null)
            {
                Object.Destroy(item.gameObject);
            }
        }
        _items.Clear();
        _scrollPosition = 0f;
    }

    static float ItemLength(IUIListObject item)
    {
        float length = 0f;
        foreach (SpriteRoot sprite in item.gameObject.GetComponentsInChildren<SpriteRoot>(true))
        {
            length = Mathf.Max(length, sprite.height);
        }
        return length;
    }
}
