// Stand-in for the EZ GUI UI kit's IUIListObject (not the real kit).
using UnityEngine;

public interface IUIListObject
{
    GameObject gameObject { get; }
}
