using System;
using System.Collections.Generic;

/// <summary>
/// The tutorial entries, in the order they are checked.
/// </summary>
[Serializable]
public class TutorialDataList
{
    public List<TutorialData> Items;
}
