// Stands in for the engine's Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter: they hold materials,
// meshes and settings, and draw nothing. A renderer is visible while enabled, active and inside the main camera's
// view (its position; with no camera, always); OnBecameVisible/OnBecameInvisible are sent when that changes.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true, receiveShadows = true;
        public int sortingOrder, lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        [SerializeField] Material[] m_Materials = new Material[0];
        bool ownMaterials, seen;

        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                Camera c = Camera.main;
                return c == null || GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(c), bounds);
            }
        }

        void LateUpdate()
        {
            if (isVisible == seen) return;
            seen = !seen;
            gameObject.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible");
        }

        public Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = value ?? new Material[0]; ownMaterials = false; }
        }
        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        // Reading material(s) first gives this renderer its own copies (a default material when it has none).
        public Material[] materials { get { OwnMaterials(); return sharedMaterials; } set => sharedMaterials = value; }
        public Material material { get { OwnMaterials(); return sharedMaterial; } set => sharedMaterial = value; }

        void OwnMaterials()
        {
            if (ownMaterials) return;
            m_Materials = m_Materials.Length == 0 ? new[] { new Material(Shader.Find("Standard")) }
                : Array.ConvertAll(m_Materials, m => m == null ? null : new Material(m));
            ownMaterials = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool ownMesh;

        // Reading mesh first gives this filter its own copy (a new mesh when it has none).
        public Mesh mesh
        {
            get
            {
                if (!ownMesh) { m_Mesh = m_Mesh == null ? new Mesh() : Object.Instantiate(m_Mesh); ownMesh = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; ownMesh = true; }
        }
    }
}
