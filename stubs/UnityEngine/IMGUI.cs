// Stand-in for the Unity engine's immediate-mode GUI and gizmos (GUI, GUIUtility, Gizmos): they keep their state and draw nothing.
namespace UnityEngine
{
    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image) { }

        // Nothing is drawn, so an immediate-mode button is never clicked.
        public static bool Button(Rect position, Texture image) { return false; }
        public static bool Button(Rect position, string text) { return false; }

        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// The copy buffer is only an in-memory string that starts empty, while Unity's reads and
        /// writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = string.Empty;

        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
        }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
