using System;
using System.Collections.Generic;

// The tutorial entries, in the order they are checked.
[Serializable]
public class TutorialDataList
{
    public List<TutorialData> Items;
}
