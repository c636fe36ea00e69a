// Stand-in for the Unity engine's meshes: a mesh only holds its vertices and triangles, and a mesh filter holds its mesh.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];

        // Each vertex gets the mean of the normals of the triangles that use it.
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                Vector3 a = vertices[triangles[t]], b = vertices[triangles[t + 1]], c = vertices[triangles[t + 2]];
                Vector3 face = Vector3.Cross(b - a, c - a);
                n[triangles[t]] += face; n[triangles[t + 1]] += face; n[triangles[t + 2]] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
