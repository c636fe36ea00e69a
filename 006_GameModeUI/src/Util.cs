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
}
