// Stand-in for the Unity engine's meshes: a mesh only holds its vertices and triangles, and a mesh filter holds its mesh.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
