using UnityEngine;

/// <summary>
/// Small helpers shared by the game modes and screens.
/// </summary>
public static class Util
{
    /// <summary>
    /// Number of slices of a circle line, as ConcedeLineController builds its ring.
    /// </summary>
    private const int CircleSlice = 50;

    /// <summary>
    /// The component of type T on go; one is added first when go has none.
    /// </summary>
    public static T GetComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// A new object holding a flat ring of the given colour around center: its outer edge lies at
    /// radius and it is width wide inward. The caller destroys it.
    /// </summary>
    public static GameObject CreateCircleLinePlane(Vector3 center, float radius, float width, Color color)
    {
        var go = new GameObject("CircleLinePlane");
        go.transform.position = center;

        var vertices = new Vector3[CircleSlice * 2];
        var triangles = new int[(CircleSlice - 1) * 6];
        for (int i = 0; i < CircleSlice; i++)
        {
            // The last slice lands on 2π, so the ring closes on the first slice's position.
            float rad = Mathf.PI * 2 * i / (CircleSlice - 1);
            var dir = new Vector3(Mathf.Cos(rad), 0f, Mathf.Sin(rad));
            vertices[i * 2] = dir * (radius - width);
            vertices[i * 2 + 1] = dir * radius;
        }
        for (int i = 0; i < CircleSlice - 1; i++)
        {
            int v = i * 2;
            triangles[i * 6] = v;
            triangles[i * 6 + 1] = v + 2;
            triangles[i * 6 + 2] = v + 1;
            triangles[i * 6 + 3] = v + 1;
            triangles[i * 6 + 4] = v + 2;
            triangles[i * 6 + 5] = v + 3;
        }

        var mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        go.AddComponent<MeshFilter>().mesh = mesh;
        go.AddComponent<MeshRenderer>().material.color = color;
        return go;
    }
    /// <summary>
    /// Where a world position appears on a UI root of screenSize units centred on the screen, as
    /// the main camera sees it; sideMove shifts it sideways as the projected side image does.
    /// </summary>
    public static Vector3 GetPositionTo2DUI(Vector3 worldPos, Vector2 screenSize, float sideMove = 0f)
    {
        Camera cam = Camera.main;
        if (cam == null)
            return Vector3.zero;
        Vector3 screenPos = cam.WorldToScreenPoint(worldPos);
        return new Vector3(screenPos.x / Screen.width * screenSize.x - screenSize.x * 0.5f + sideMove,
            screenPos.y / Screen.height * screenSize.y - screenSize.y * 0.5f, 0f);
    }

    public static Vector3 GetPositionTo2DUI(Vector3 worldPos)
    {
        return GetPositionTo2DUI(worldPos, new Vector2(Screen.width, Screen.height));
    }

    /// <summary>
    /// The mouse position on a UI root of screenSize units centred on the screen.
    /// </summary>
    public static Vector2 GetMousePositionOnGUI(Vector2 screenSize)
    {
        Vector3 mouse = Input.mousePosition;
        return new Vector2(mouse.x / Screen.width * screenSize.x - screenSize.x * 0.5f,
            mouse.y / Screen.height * screenSize.y - screenSize.y * 0.5f);
    }

    /// <summary>
    /// 1 gives "1st", 2 "2nd", 3 "3rd", 11 to 13 "11th" to "13th", 21 "21st".
    /// </summary>
    public static string GetOrdinal(int number)
    {
        int lastTwo = number % 100;
        if (lastTwo >= 11 && lastTwo <= 13)
            return number + "th";
        switch (number % 10)
        {
            case 1: return number + "st";
            case 2: return number + "nd";
            case 3: return number + "rd";
            default: return number + "th";
        }
    }

    /// <summary>
    /// A distance in metres written to the label in the chosen unit, e.g. "150.0m".
    /// </summary>
    public static void SetDistanceString(float meter, ref UILabel label)
    {
        label.text = string.Concat(string.Format("{0:0.0}", UtilUnit.GetRangeUI(meter)), UtilUnit.GetRangeUnit());
    }

    public static void SetAttributeString(Define.GroundAttributes attribute, ref UILabel label)
    {
        label.text = TextLoader.GetAttributeText(attribute);
    }
}
