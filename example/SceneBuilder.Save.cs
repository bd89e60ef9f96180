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
        taskManager._tasks = new TaskData[]
        {
            NewTask(taskManager.transform, "Warm-up", "Drive 0.5 miles in one run.", 0.5f),
            NewTask(taskManager.transform, "Road trip", "Drive 1 mile in one run.", 1f),
            NewTask(taskManager.transform, "Long haul", "Drive 2 miles in one run.", 2f),
            NewTask(taskManager.transform, "Marathon", "Drive 3 miles in one run.", 3f)
        };
    }

    private static T AddPersistent<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        Object.DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }

    // The task's icon prefab is an inactive child of the task manager, so it lives as long as the
    // manager does.
    private static TaskData NewTask(Transform parent, string title, string description, float miles)
    {
        GameObject icon = new GameObject("TaskIcon");
        icon.transform.parent = parent;
        icon.SetActiveRecursively(false);
        TaskData task = new TaskData();
        task.Title = title;
        task.Description = description;
        task.ThumbPrefabOne = icon;
        task.Miles = miles;
        return task;
    }
}
