// Stand-in for Unity's engine API: renderers, materials, shaders, textures, meshes, text, particles and lights.
// Nothing is drawn; the values are kept so scripts and tests can read them back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader with the given name, even a name no shader has; Unity's Find
		/// gives null for those.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);
		Dictionary<string, Color> theColors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> theOffsets = new Dictionary<string, Vector2>();
		internal Renderer theOwner;

		public Material(Shader shader) { this.shader = shader; theColors["_Color"] = Color.white; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			theColors = new Dictionary<string, Color>(source.theColors);
			theOffsets = new Dictionary<string, Vector2>(source.theOffsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { Vector2 v; theOffsets.TryGetValue("_MainTex", out v); return v; } set { SetTextureOffset("_MainTex", value); } }
		public Color GetColor(string propertyName) { Color c; theColors.TryGetValue(propertyName, out c); return c; }
		public void SetColor(string propertyName, Color c) { theColors[propertyName] = c; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { theOffsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material((Shader)null);
		/// <summary>
		/// Always true here; in Unity it is true only while some camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return true; } }

		// As in Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (sharedMaterial == null) return null;
				// The copy keeps the source's name, where Unity appends " (Instance)" to it.
				if (sharedMaterial.theOwner != this) { sharedMaterial = new Material(sharedMaterial); sharedMaterial.theOwner = this; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; if (value != null) value.theOwner = this; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		Color[] thePixels;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public void SetPixel(int x, int y, Color color)
		{
			if (thePixels == null) thePixels = new Color[width * height];
			thePixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y) { return thePixels == null ? new Color(0f, 0f, 0f, 0f) : thePixels[y * width + x]; }

		/// <summary>
		/// Does nothing here; Unity's Apply uploads the set pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Shelf packing: left to right in rows no wider than maxSize; the atlas shrinks to fit maxSize in height.
		// Returns each texture's rectangle in UV space (0..1).
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maxSize, bool makeNoLongerReadable)
		{
			// makeNoLongerReadable is never read here, so the atlas pixels stay readable, unlike
			// in Unity.
			int[] xs = new int[textures.Length], ys = new int[textures.Length];
			int x = 0, y = 0, nRow = 0, nWidth = 0;
			for (int i = 0; i < textures.Length; ++i)
			{
				int w = textures[i] ? textures[i].width : 0, h = textures[i] ? textures[i].height : 0;
				if (x > 0 && x + w > maxSize) { x = 0; y += nRow + padding; nRow = 0; }
				xs[i] = x; ys[i] = y;
				x += w + padding;
				nRow = System.Math.Max(nRow, h);
				nWidth = System.Math.Max(nWidth, x - padding);
			}
			int nHeight = System.Math.Max(1, y + nRow);
			nWidth = System.Math.Max(1, nWidth);
			Rect[] rects = new Rect[textures.Length];
			for (int i = 0; i < textures.Length; ++i)
			{
				int w = textures[i] ? textures[i].width : 0, h = textures[i] ? textures[i].height : 0;
				rects[i] = new Rect((float)xs[i] / nWidth, (float)ys[i] / nHeight, (float)w / nWidth, (float)h / nHeight);
			}
			Color[] pixels = new Color[nWidth * nHeight];
			for (int i = 0; i < textures.Length; ++i)
				if (textures[i] && textures[i].thePixels != null)
					for (int py = 0; py < textures[i].height; ++py)
						for (int px = 0; px < textures[i].width; ++px)
							pixels[(ys[i] + py) * nWidth + xs[i] + px] = textures[i].thePixels[py * textures[i].width + px];
			thePixels = pixels;
			width = nWidth;
			height = nHeight;
			// Past maxSize only the reported size shrinks and the pixels are dropped, where Unity
			// scales the packed textures down to fit.
			if (nHeight > maxSize)
			{
				width = System.Math.Max(1, nWidth * maxSize / nHeight);
				height = maxSize;
				thePixels = null;
			}
			return rects;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		internal MeshFilter theOwner;

		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }

		// Nothing reads normals, bounds or vertex order here.
		public void Optimize() { }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }

		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> tris = new List<int>();
			foreach (CombineInstance c in combine)
			{
				int n = v.Count;
				foreach (Vector3 p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint3x4(p));
				uvs.AddRange(c.mesh.uv);
				foreach (int t in c.mesh.triangles) tris.Add(n + t);
			}
			vertices = v.ToArray();
			uv = uvs.ToArray();
			triangles = tris.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// As in Unity, the first read gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || sharedMesh.theOwner != this)
				{
					Mesh m = new Mesh { theOwner = this };
					if (sharedMesh != null)
					{
						m.name = sharedMesh.name;
						m.vertices = (Vector3[])sharedMesh.vertices.Clone();
						m.triangles = (int[])sharedMesh.triangles.Clone();
						m.uv = (Vector2[])sharedMesh.uv.Clone();
					}
					sharedMesh = m;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; if (value != null) value.theOwner = this; }
		}
	}

	public class LineRenderer : Renderer
	{
		public int vertexCount;
		public void SetVertexCount(int count) { vertexCount = count; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float size;
		public float energy;
		public Color color;
		public float rotation;
		public float angularVelocity;
	}

	public class ParticleEmitter : Component
	{
		public Particle[] particles = new Particle[0];

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
		{
			List<Particle> list = new List<Particle>(particles);
			list.Add(new Particle { position = pos, velocity = velocity, size = size, energy = energy, color = color, rotation = rotation, angularVelocity = angularVelocity });
			// Particles are only appended; nothing here lowers their energy or removes them, as
			// Unity's legacy emitter does over time.
			particles = list.ToArray();
		}
	}

	public class ParticleRenderer : Renderer { }

	public class Light : Behaviour { }
}
