// Stand-in for the EZ GUI UI kit's UIScrollList (not the real kit).
using System.Collections.Generic;
using UnityEngine;

// Stacks its items top-down, each as tall as its tallest sprite, plus itemSpacing. Nothing scrolls.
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

    /// <summary>
    /// Stays 0 in this stub because nothing writes _scrollPosition, whereas the real list's
    /// position changes as it scrolls.
    /// </summary>
    public float ScrollPosition
    {
        get { return _scrollPosition; }
    }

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
        float top = 0f;
        for (int i = 0; i < _items.Count; i++)
        {
            float length = ItemLength(_items[i]);
            Transform t = _items[i].gameObject.transform;
            t.localPosition = new Vector3(t.localPosition.x, -top - length * 0.5f, t.localPosition.z);
            top += length + itemSpacing;
        }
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
