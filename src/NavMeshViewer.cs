/*
 * Builds a visible mesh from the scene's navigation mesh on start, then resets this transform so
 * the world-space vertices show where the nav mesh lies.
 */
using UnityEngine;

public class NavMeshViewer : MonoBehaviour
{
    void Start()
    {
        Vector3[] vertices = null;
        int[] triangles = null;
        NavMesh.Triangulate(out vertices, out triangles);
        if (triangles != null)
        {
            MeshFilter filter = gameObject.AddComponent<MeshFilter>();
            gameObject.AddComponent<MeshRenderer>();

            filter.mesh = new Mesh();
            filter.mesh.vertices = vertices;
            filter.mesh.triangles = triangles;
        }

        this.transform.position = Vector3.zero;
        this.transform.rotation = Quaternion.identity;
        this.transform.localScale = Vector3.one;
    }

    void Update()
    {

    }
}
