// Stand-in for the EZ GUI UI kit's IUIListObject (not the real kit).
using UnityEngine;

/// <summary>An item of a UIScrollList.</summary>
public interface IUIListObject
{
    GameObject gameObject { get; }
}
