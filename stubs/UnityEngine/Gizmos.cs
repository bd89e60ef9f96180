// Stand-in for the Unity engine's Gizmos (not the real engine): gizmos only draw in the editor, so these do nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
