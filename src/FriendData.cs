using System;

// A friend from the online friends list and their best score.
[Serializable]
public class FriendData
{
    public string _alias;

    public int _score;
}
