/*
 * Draws a flickering glow as a flat twelve-sided disc mesh in the world XY plane, textured with a
 * generated radial fade from torchColor to transparent. Awake caches the transform and starts a
 * coroutine that every 0.15 to 0.45 seconds picks a new target radius and tints the emission
 * color. Update eases the current radius toward that target and rebuilds the ring vertices while
 * the renderer is visible. OnEnable creates the mesh, material and texture and OnDisable destroys
 * them, so each enable builds fresh ones.
 */
using UnityEngine;
using System.Collections;

public class TorchGlow : MonoBehaviour {
	public float range = 5.0f;
	public Vector2 variance = new Vector2(0.1f, 0.15f);
	private Transform trans;
	private Color currentColor;
	private float nextDist;
	private float currentDist = 1.0f;
	public float flickerRate =28;
	public float variantSpeed = 0.15f;
	private const float baseSpeed = 0.3f;

	private MeshFilter meshFilter;
	private MeshRenderer renderer;
	private int[] tris;
	private Vector2[] uvs;

	public Color torchColor = new Color(209.0f / 255, 127.0f / 255, 0.0f, 1.0f);
	public Color variantColor = new Color(0.9372549f, 0.3137255f, 0.0f, 1.0f);


	void Awake()
	{
		trans = transform;
		// Awake runs before OnEnable, so trans is set before the mesh builder uses it, and the
		// coroutine's first pass finds renderer still null and skips the tint.
		currentDist = range;
		StartCoroutine(SetNextRandomRange());
	}

	void OnEnable () {
		meshFilter = gameObject.AddComponent<MeshFilter>();
		Mesh m = new Mesh();
		m.name = "Torch Filter";
		m.Clear();

		// first vertex is origin
		Vector3[] verts = new Vector3[13];
		verts[0] = Vector3.zero;
		uvs = new Vector2[13];
		uvs[0] = new Vector2(0.5f, 0.5f);

		// Vertex i sits at i*30 degrees, so i=12 lands on 360 and closes the ring; the world point
		// is turned back into local space so the ring keeps world radius range whatever the
		// object's rotation or scale, and each UV maps the same angle onto a 0.5 circle around the
		// texture centre.
		for (int i = 1; i < 13; ++i)
		{
			// vertices are 30-degrees apart
			Vector3 pos = trans.InverseTransformPoint(transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 30.0f),
			                                                                           Mathf.Sin(Mathf.Deg2Rad * i * 30.0f), 0.0f) * range);
			verts[i] = pos;
			Vector2 uv = new Vector2(0.5f, 0.5f) + new Vector2(Mathf.Cos(Mathf.Deg2Rad * i * 30.0f),
			                                                   Mathf.Sin(Mathf.Deg2Rad * i * 30.0f)) * 0.5f;
			uvs[i] = uv;
		}

		m.vertices = verts;
		// Twelve triangles fan from the centre vertex 0 to each neighbouring rim pair, the last
		// joining vertex 1 back to 12; Update reuses this array and uvs.
		tris = new int[] { 0, 12, 11,
						   0, 11, 10,
						   0, 10, 9,
						   0, 9, 8,
						   0, 8, 7,
						   0, 7, 6,
						   0, 6, 5,
						   0, 5, 4,
						   0, 4, 3,
						   0, 3, 2,
						   0, 2, 1,
						   0, 1, 12 };
		m.triangles = tris;
		m.uv = uvs;

		m.Optimize();
		m.RecalculateBounds();
		m.RecalculateNormals();

		meshFilter.mesh = m;

		// mesh renderer
		renderer = gameObject.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Transparent/VertexLit"));
		renderer.sharedMaterial.SetColor("_Emission", torchColor);

		// create radial gradient texture
		Texture2D tex = new Texture2D(128, 128);
		Color endColor = new Color(torchColor.r, torchColor.g, torchColor.b, 0.0f); // same color, fully transparent

		for (int x = 0; x < 128; ++x)
		{
			int distX = Mathf.Abs(64 - x);
			for (int y = 0; y < 128; ++y)
			{
				int distY = Mathf.Abs (64 - y);
				// dist is the pixel's offset from (64,64) as a fraction of the 128-pixel width,
				// times 2.15; Lerp clamps it at 1, so pixels about 59.5 or more pixels out are
				// fully transparent. Example: x=96, y=64 gives 32/128*2.15 = 0.54, alpha about
				// 0.46.
				float dist = new Vector2(distX / 128.0f, distY / 128.0f).magnitude * 2.15f;
				Color newColor = Color.Lerp(torchColor, endColor, dist);
				tex.SetPixel(x, y, newColor);
			}
		}
		tex.Apply();

		renderer.sharedMaterial.mainTexture = tex;
		
	}

	//kill the dynamically created mesh
	void OnDisable()
	{
		// The texture is read from the material before the material is destroyed, since afterwards
		// it could no longer be reached.
		DestroyImmediate(meshFilter.mesh);
		Destroy(gameObject.GetComponent<MeshFilter>());
		
		DestroyImmediate(renderer.sharedMaterial.mainTexture);
		DestroyImmediate(renderer.sharedMaterial);
		Destroy(gameObject.GetComponent<MeshRenderer>());
	}

	void Update () {
		// SmoothStep clamps its third argument to 0..1; at 60 fps with flickerRate 28 it is 0.47,
		// which the curve maps to about 0.45, so the radius covers about 45% of the gap to
		// nextDist each frame.
		currentDist = Mathf.SmoothStep(currentDist, nextDist, Time.deltaTime * flickerRate);
		// The radius keeps easing off-screen, but the vertices are only rebuilt on frames where a
		// camera sees the renderer.
		if (renderer.isVisible == true)
		{
			Vector3[] verts = new Vector3[13];
			verts[0] = Vector3.zero;

			for (int i = 1; i < verts.Length; ++i)
			{
				Vector3 pos = trans.InverseTransformPoint(trans.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 30.0f),
				                                                                       Mathf.Sin(Mathf.Deg2Rad * i * 30.0f), 0.0f) * currentDist);
				verts[i] = pos;
			}

			Mesh m = meshFilter.mesh;
			m.Clear();

			m.vertices = verts;
			m.triangles = tris;
			m.uv = uvs;

			m.RecalculateNormals();	
			m.RecalculateBounds();
		}
	}

	IEnumerator SetNextRandomRange()
	{
		// With range 5 and variance (0.1, 0.15) the next radius lies in 4.9..5.15, and the wait
		// lies in 0.15..0.45 seconds.
		nextDist = Random.Range(range - variance.x, range + variance.y);
		float nextTime = Random.Range(baseSpeed - variantSpeed, baseSpeed + variantSpeed);
		if (renderer != null)
		{
			// The tint moves at most 20% of the way from torchColor toward variantColor.
			currentColor = Color.Lerp(torchColor, variantColor, Random.Range(0, 0.2f));
			renderer.sharedMaterial.SetColor("_Emission", currentColor);
		}
		yield return new WaitForSeconds(nextTime);
		// Each pass starts a fresh coroutine after its wait, so the picks repeat as a chain.
		StartCoroutine(SetNextRandomRange());
	}

	// gizmos!
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "sun.png");
		// Draws a small sphere at each of the twelve rim points so the glow's extent shows in the
		// editor.
		for (int i = 0; i < 12; ++i)
		{
			Vector3 pos = Vector3.zero;
			if (meshFilter != null) // we've started, so use the mesh we've created
			{
				pos = meshFilter.mesh.vertices[i + 1];
			}
			else // before we start, draw the gizmos at what we expect OUR MESH position to be
			{
				pos = transform.position - Vector3.forward + new Vector3(Mathf.Cos(Mathf.Deg2Rad * i * 30.0f),
				                                               Mathf.Sin(Mathf.Deg2Rad * i * 30.0f), 0.0f) * range;
			}
			Gizmos.DrawWireSphere(pos, 0.1f);
		}
	}
}
