// Stands in for the engine's NavMesh: no navmesh is baked here, so it triangulates to nothing.
namespace UnityEngine
{
    public static class NavMesh
    {
        public static void Triangulate(out Vector3[] vertices, out int[] indices)
        {
            vertices = new Vector3[0];
            indices = new int[0];
        }
    }
}
