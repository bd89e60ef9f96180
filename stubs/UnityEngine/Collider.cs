// Stand-in for the Unity engine's colliders (not the real engine): no physics, only the switches the game sets.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }
}
