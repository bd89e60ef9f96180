using UnityEngine;

public static class Utils
{
    // A new player car for the vehicle: a copy of the car prefab registered as "Car/<id>"
    // (or "Car/default"), with the vehicle recorded on its CarState.
    public static GameObject GetCarGameObject(VehicleData vehicle)
    {
        GameObject prefab = AssetId.Resolve<GameObject>(null, "Car/" + vehicle.Id);
        if (prefab == null)
        {
            prefab = AssetId.Resolve<GameObject>(null, "Car/default");
        }
        GameObject car = Object.Instantiate(prefab) as GameObject;
        car.SetActiveRecursively(true);
        car.GetComponent<CarState>().InUseVehicleData = vehicle;
        return car;
    }

    // Moves child under parent keeping its local position, rotation and scale values.
    public static void SetParent(Transform child, Transform parent)
    {
        Vector3 localPosition = child.localPosition;
        Quaternion localRotation = child.localRotation;
        Vector3 localScale = child.localScale;
        child.parent = parent;
        child.localPosition = localPosition;
        child.localRotation = localRotation;
        child.localScale = localScale;
    }

    public static void SetParent(GameObject child, Transform parent)
    {
        SetParent(child.transform, parent);
    }

    // The scene's voice director (none in scenes without one).
    public static VoiceDirector Voice
    {
        get
        {
            return Object.FindObjectOfType(typeof(VoiceDirector)) as VoiceDirector;
        }
    }
}
