using System;
using UnityEngine;

// A mission: drive Miles in one run. Completing it earns a star.
[Serializable]
public class TaskData
{
    public string Title;
    public string Description;
    public GameObject ThumbPrefabOne;
    public float Miles;
}
