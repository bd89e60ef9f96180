using System.Collections.Generic;
using UnityEngine;

// The reward chests offered on the result screen, one per slot. The first chest opened claims
// SelectIndex; the others stay shut until Clear.
public class TaskChestManager : MonoBehaviour
{
    private static TaskChestManager _instance;

    public GameObject _chestPrefab;
    public Transform[] _chestSlots;
    public Vector3 _bringInFrom = new Vector3(0f, -600f, 0f);
    public Vector3 _dismissTo = new Vector3(0f, -600f, 0f);
    public SfxPlayer _openChest;

    // The reward in each slot's chest.
    public ChestRewardData[] _rewards;

    // Index of the opened chest, -1 while none is open.
    [HideInInspector]
    public int SelectIndex = -1;

    private readonly List<ChestUI> _chests = new List<ChestUI>();

    public static TaskChestManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(TaskChestManager)) as TaskChestManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    // Brings a fresh chest into every slot. Chest i's button carries i and is named "ChestBtn" + i.
    public void ShowChests()
    {
        Clear();
        for (int i = 0; i < _chestSlots.Length; i++)
        {
            GameObject go = Spawner.Spawn(_chestPrefab, _chestSlots[i].position, Quaternion.identity);
            go.transform.parent = _chestSlots[i];
            ChestUI chest = go.GetComponent<ChestUI>();
            // A pooled chest may come back opened: shut it again.
            chest._spotLists.gameObject.SetActiveRecursively(false);
            chest._button.controlIsEnabled = true;
            chest._button.Data = i;
            chest._button.gameObject.name = "ChestBtn" + i;
            chest.BringIn(_bringInFrom);
            _chests.Add(chest);
        }
    }

    // The opened chest's reward waits in the profile for the next run.
    public void GiveSelectedReward()
    {
        ChestRewardData reward = _rewards[SelectIndex];
        Game.Instance.PlayerProfile.ChestRewardBuffs[reward.Type] = new SFValueType(reward.name, reward.Buffer1);
        Game.Instance.Save();
    }

    // Sends the chests away (they return to the pool when their move ends) and forgets the pick.
    public void Clear()
    {
        foreach (ChestUI chest in _chests)
        {
            chest.Dismiss(_dismissTo);
        }
        _chests.Clear();
        SelectIndex = -1;
    }
}
