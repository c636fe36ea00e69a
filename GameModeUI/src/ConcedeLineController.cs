using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Concede line controller that show, hide concede circle around the hole.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ConcedeLineController : MonoBehaviour
{
    /// <summary>
    /// Inside hole texture for concede line texture
    /// </summary>
    public Texture2D InCircleTexture;

    /// <summary>
    /// Outside hole texture for concede line texture
    /// </summary>
    public Texture2D OutCircleTexture;

    /// <summary>
    /// Radius of holecup
    /// </summary>
    private const float holecupRadius = 0.113f;

    /// <summary>
    /// Number of slices of the concede circle
    /// </summary>
    private const int CircleSlice = 50;

    /// <summary>
    /// show concede line
    /// </summary>
    /// <param name="vStartPos">Start position</param>
    /// <param name="concede">Concede line distance</param>
    public void Show(Vector3 vStartPos, float concede)
    {
        gameObject.SetActive(true);
        // The mesh is rebuilt on every Show, because the ring follows the terrain around the
        // current position.
        CreateCirclePlane(vStartPos, concede);
    }

    /// <summary>
    /// Hide this instacne - hide concede line
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Change texture - which texture use(inside or outside)
    /// </summary>
    /// <param name="bIn">If set to <c>true</c> use texture b in.</param>
    public void ChangeTexture(bool bIn)
    {
        var mr = GetComponent<MeshRenderer>();
        Texture2D texture;
        if (bIn)
        {
            texture = InCircleTexture;
        }
        else
        {
            texture = OutCircleTexture;
        }

        mr.material.mainTexture = texture;
    }

    /// <summary>
    /// Updates the concede guide.
    /// </summary>
    public void UpdateConcedeGuide(float concede, float distToHolecup)
    {
        // A concede of zero or less always gives the outside texture, even if the ball is at the
        // hole.
        if (concede > 0f && distToHolecup <= concede)
        {
            ChangeTexture(true);
        }
        else
        {
            ChangeTexture(false);
        }
    }

    /// <summary>
    /// Creates the circle plane.
    /// </summary>
    /// <param name="vStartPos">Start position.</param>
    /// <param name="concede">Concede.</param>
    private void CreateCirclePlane(Vector3 vStartPos, float concede)
    {
        // Each call assigns a new Mesh and never destroys the previous one.
        var mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;

        var vertices = new List<Vector3>();
        var triangles = new List<int>();
        var normals = new List<Vector3>();
        var uvs = new List<Vector2>();

        var index = 0;

        for (int i = 0; i < CircleSlice; i++)
        {
            AddVertices(i, vStartPos, concede, vertices);
            AddNormals(normals);
            AddUVs(i, uvs);
        }

        // Each pass adds two triangles and moves the index forward by two. 50 slices give 100
        // vertices and 49 quads, and the last quad uses vertices 96 to 99.
        while (index < (CircleSlice - 1) * 2)
        {
            index = AddTriangles(index, triangles);
        }

        mesh.vertices = vertices.ToArray();
        mesh.normals = normals.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.uv = uvs.ToArray();
        // This overwrites the forward normals set above with normals computed from the triangles.
        mesh.RecalculateNormals();

        ChangeTexture(false);
    }

    /// <summary>
    /// Adds the vertices for concede line
    /// </summary>
    /// <param name="nValue">N value</param>
    /// <param name="vPos">Position</param>
    /// <param name="concede">Concede</param>
    /// <param name="vertices">Vertices</param>
    private static void AddVertices(int nValue, Vector3 vPos, float concede, ICollection<Vector3> vertices)
    {
        // The inner edge is 0.1 inside the concede radius, so the ring is a 0.1 wide band.
        var distToSubtract = concede - .1f;
        RaycastHit hit;
        var down = new Vector3(0, -1, 0);
        // Dividing by CircleSlice - 1 makes the last slice land on 2π, which closes the ring on
        // the first slice's position and gives the UVs a full 0 to 1 span.
        var rad = Mathf.PI * 2 * nValue / (CircleSlice - 1);

        var tmpX = vPos.x + Mathf.Cos(rad) * concede;
        // The ray starts 500 units above the centre, so terrain up to that height is hit from
        // above.
        var tmpY = vPos.y + 500f;
        var tmpZ = vPos.z + Mathf.Sin(rad) * concede;
        var inPos = new Vector3(tmpX, tmpY, tmpZ);
        var layerMask = 1 << LayerMask.NameToLayer("Default");
        if (Physics.Raycast(inPos, down, out hit, float.PositiveInfinity, layerMask))
        {
            // The vertex sits 0.015 above the hit point to keep it from z-fighting with the
            // ground. If the ray misses, the vertex stays 500 units up.
            inPos.y = hit.point.y + .015f;
        }

        vertices.Add(new Vector3(tmpX, inPos.y, tmpZ));

        tmpX = vPos.x + Mathf.Cos(rad) * distToSubtract;
        tmpY = vPos.y + 500f;
        tmpZ = vPos.z + Mathf.Sin(rad) * distToSubtract;
        var outPos = new Vector3(tmpX, tmpY, tmpZ);
        if (Physics.Raycast(outPos, down, out hit, float.PositiveInfinity, layerMask))
        {
            outPos.y = hit.point.y + .015f;
        }

        vertices.Add(new Vector3(tmpX, outPos.y, tmpZ));
    }

    /// <summary>
    /// Adds the triangles.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="triangles">Triangles.</param>
    private static int AddTriangles(int index, ICollection<int> triangles)
    {
        triangles.Add(index);
        triangles.Add(index + 1);
        triangles.Add(index + 2);
        triangles.Add(index + 2);
        triangles.Add(index + 1);
        triangles.Add(index + 3);

        index += 2;

        return index;
    }

    /// <summary>
    /// Adds the normals.
    /// </summary>
    /// <param name="normals">Normals.</param>
    private static void AddNormals(ICollection<Vector3> normals)
    {
        normals.Add(Vector3.forward);
        normals.Add(Vector3.forward);
    }

    /// <summary>
    /// Adds the Uv.
    /// </summary>
    /// <param name="nValue">N value.</param>
    /// <param name="uvs">Uvs.</param>
    private static void AddUVs(int nValue, ICollection<Vector2> uvs)
    {
        // U runs 0 to 1 around the ring and V is 1 on the outer edge and 0 on the inner edge.
        uvs.Add(new Vector2(nValue / (float)(CircleSlice - 1), 1));
        uvs.Add(new Vector2(nValue / (float)(CircleSlice - 1), 0));
    }
}
