using UnityEngine;

public static partial class SceneBuilder
{
    // The managers that keep the player's settings, analytics, missions and test group. Each is
    // its own root object kept through the load of "combatScene", since Game and the menus reach
    // them there.
    static partial void SetupPersistent(GameObject root)
    {
        AddPersistent<SettingsManager>("SettingsManager");
        AddPersistent<RateManager>("RateManager");
        AddPersistent<FlurryManager>("FlurryManager");
        AddPersistent<ABTestManager>("ABTestManager");
        TaskManager taskManager = AddPersistent<TaskManager>("TaskManager");
        // The task icon prefabs are active children of an inactive holder, so copies come out
        // active; the holder lives as long as the manager does.
        Transform icons = NewObject("TaskIcons", taskManager.transform).transform;
        icons.gameObject.SetActive(false);
        taskManager._tasks = new TaskData[]
        {
            NewTask(icons, "Warm-up", "Drive 0.5 miles in one run.", 0.5f),
            NewTask(icons, "Road trip", "Drive 1 mile in one run.", 1f),
            NewTask(icons, "Long haul", "Drive 2 miles in one run.", 2f),
            NewTask(icons, "Marathon", "Drive 3 miles in one run.", 3f)
        };
    }

    private static T AddPersistent<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        Object.DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }

    // The task's icon prefab carries a blank placeholder sprite.
    private static TaskData NewTask(Transform parent, string title, string description, float miles)
    {
        GameObject icon = NewSprite<SimpleSprite>("TaskIcon", parent).gameObject;
        TaskData task = new TaskData();
        task.Title = title;
        task.Description = description;
        task.ThumbPrefabOne = icon;
        task.Miles = miles;
        return task;
    }
}
