using UnityEngine;

// Marks a point of a model (such as a helicopter's damage position) with what is spawned there.
public class SpawnObject : MonoBehaviour
{
    public SpawnObjectData Data;
}
