// Stand-in for the Unity engine's KeyCode (not the real engine).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100,
        RightArrow = 275,
        LeftArrow = 276
    }
}
