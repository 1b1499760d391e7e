/*
 * Each frame while Target is set, rebuilds a single quad stretched from this object toward the
 * target and steps its UV strip, showing the renderer. With no Target the renderer is hidden.
 * Start must run before Update, because Update uses the cached MeshRenderer.
 */
using UnityEngine;

public class sdChainRender : MonoBehaviour {
	public GameObject Target;

	private MeshRenderer mr;

	// Use this for initialization
	void Start () {
		mr = GetComponent<MeshRenderer>();
	}

	void ModifyMesh(Vector3 v, float iIndex)
	{
		// The half-width is 0.25 * Length, which gives 0.75 on each side of the line, so the quad
		// is 1.5 units wide.
		float Length = 3;
		MeshFilter mf = GetComponent<MeshFilter>();
		mf.mesh.Clear();
		
		Vector3 dir = v;
		dir.Normalize();
		Vector3 c2 = new Vector3(0,1,0);
		// Perpendicular to the direction and the up axis; if v points straight up or down this is
		// zero and the quad has no width.
		Vector3 s = Vector3.Cross(dir, c2);
		
		float scale = v.magnitude/Length; 
		
		Vector3[] vertices = new Vector3[4];
		
		Vector2[] uvs = new Vector2[4];
		
		for (int i = 0; i < 1; i++ )
		{
			vertices[i*4] = s * 0.25f * Length;
			vertices[i*4+1] = s * 0.25f * Length + v;
			vertices[i*4+2] = -s*0.25f * Length;
			vertices[i*4+3] = -s*0.25f * Length + v;

			// The u range runs from 0.25*iIndex to 0.25*(iIndex+1); with iIndex 3 that is 0.75 to
			// 1.0.
			uvs[i*4] = new Vector2(0.25f*(iIndex+1), 1);
			uvs[i*4+1] = new Vector2(0.25f*(iIndex+1), 0);
			uvs[i*4+2] = new Vector2(0.25f*iIndex, 1);
			uvs[i*4+3] = new Vector2(0.25f*iIndex, 0);
		}
		
		mf.mesh.vertices = vertices;
		mf.mesh.uv = uvs;
		
		int[] triangles = new int[6];

		for (int i = 0; i < 1; i++)
		{
			triangles[i*6] = i*4;
			triangles[i*6+1] = i*4+1;
			triangles[i*6+2] = i*4+2;
			
			triangles[i*6+3] = i*4+2;
			triangles[i*6+4] = i*4+1;
			triangles[i*6+5] = i*4+3;

		}
		
		mf.mesh.triangles = triangles;

		Vector3 center = v * 0.5f;

		v = new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));

		// Bounds are centred on the midpoint and sized by v's absolute components, which covers
		// the line but not the quad's width.
		mf.mesh.bounds = new Bounds(center, v);
	}

	// Update is called once per frame
	void Update () {
		if (Target != null)
		{
			Vector3 dir = Target.transform.position - transform.position;
			
			// frameCount % 100 gives 0..99, so after the 0.1 scale and floor the index steps 0..9
			// every 10 frames; frame 237 gives 37, then 3.7, then 3.
			float iIndex = Time.frameCount % 100;
			
			ModifyMesh(dir, Mathf.Floor(iIndex*0.1f));
			mr.enabled = true;		
		}else{
			mr.enabled = false;
		}
	}
}
