// Stand-in for the Unity engine's SendMessageOptions (not the real engine).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
