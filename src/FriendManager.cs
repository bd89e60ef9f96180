using System.Collections.Generic;

// Loads the player's online friends. No friends service is reachable on this machine, so the
// list loads empty and Game is told it is loaded.
public class FriendManager
{
    private static FriendManager _instance;

    public List<FriendData> friendList = new List<FriendData>();

    public static FriendManager Instance => _instance ?? (_instance = new FriendManager());

    public void LoadFriendList()
    {
        friendList.Clear();
        Game.Instance.FriendListLoaded();
    }
}
