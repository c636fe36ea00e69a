/*
 * Draws a straight line in immediate-mode GUI by stretching and rotating a small texture, so it
 * must be called from OnGUI; it saves and restores GUI.matrix and GUI.color around the draw.
 */
using UnityEngine;

public class DrawLine : MonoBehaviour
{
    public Texture2D lineTex;

    public void DrawLineRender(Vector2 pointA, Vector2 pointB, Color color, float width)
    {
        Matrix4x4 temp = GUI.matrix;

        if (!lineTex)
        {
            lineTex = new Texture2D(1, 1);
        }

        Color col = GUI.color;
        GUI.color = color;
        // Vector2.Angle gives an unsigned 0–180°. GUI y grows downward, so when A is lower on
        // screen than B the sign is flipped: A(0,10) to B(10,0) gives −45°.
        float angle = Vector2.Angle(pointB - pointA, Vector2.right);

        if (pointA.y > pointB.y)
        {
            angle = -angle;
        }

        // The texture rect is 2 units square, so half the length as x scale stretches it to
        // exactly the segment length; the thickness drawn is 2 × width.
        Vector2 scale = new Vector2((pointB - pointA).magnitude * 0.5f, width);
        Vector2 pivot = new Vector2(pointA.x, pointA.y + 0.5F);
        GUIUtility.ScaleAroundPivot(scale, pivot);
        GUIUtility.RotateAroundPivot(angle, pointA);
        GUI.DrawTexture(new Rect(pointA.x, pointA.y, 2, 2), lineTex);

        // Restoring the saved matrix and colour keeps later GUI calls from inheriting this
        // rotation, scale and tint.
        GUI.matrix = temp;
        GUI.color = col;
    }

    void Awake()
    {
        // Replaces any texture assigned in the Inspector; if the resource is missing the cast
        // gives null, and DrawLineRender falls back to a new 1×1 texture.
        Texture2D tex = Resources.Load("TraceImg/TopTraceLine") as Texture2D;

        lineTex = tex;
    }

    void Start()
    {

    }
}
