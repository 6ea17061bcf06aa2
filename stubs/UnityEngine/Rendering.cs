// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, meshes, lights, projectors,
// Gizmos and GL. Nothing is drawn: the values that the code sets and reads back are kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point, Area }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		/// <summary>The renderer's shaders are not rebuilt: any name gives one shader object of that name.</summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader s;
			// Unity returns null for a shader name it cannot find; here every unknown name makes a
			// new shader.
			if (!s_Shaders.TryGetValue(name, out s) || !s) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
		public int renderQueue { get; set; } = 2000;
	}

	public class Material : Object
	{
		[SerializeField] Shader m_Shader;
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public int renderQueue { get; set; } = 2000;

		public Material(Shader shader) { m_Shader = shader; }
		public Material(Material source)
		{
			if (source == null) return;
			m_Shader = source.m_Shader; name = source.name;
			foreach (var p in source.m_Props) m_Props[p.Key] = p.Value;
		}
		Material() { }
		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		/// <summary>Asset files set the properties as {"props": {"_Color": [1,1,1,1], "_MainTex": {"asset": ...}}}.</summary>
		public Dictionary<string, object> props { set { foreach (var p in value) m_Props[p.Key] = p.Value; } }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string key, T fallback) { object v; return m_Props.TryGetValue(key, out v) && v is T t ? t : fallback; }
		/// <summary>
		/// True only for properties that have been set in this stub, unlike Unity, which answers
		/// from the properties that the material's shader declares.
		/// </summary>
		public bool HasProperty(string name) { return m_Props.ContainsKey(name) || m_Props.ContainsKey(name + "@offset"); }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? Convert.ToSingle(v) : 0f; }
		public void SetInt(string name, int value) { m_Props[name] = (float)value; }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "@offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "@offset", Vector2.zero); }
		public void Lerp(Material start, Material end, float t)
		{
			foreach (var key in start.m_Props.Keys.Union(end.m_Props.Keys).ToList())
			{
				object a, b;
				start.m_Props.TryGetValue(key, out a); end.m_Props.TryGetValue(key, out b);
				if (a is float fa && b is float fb) m_Props[key] = Mathf.Lerp(fa, fb, t);
				else if (a is Color ca && b is Color cb) m_Props[key] = Color.Lerp(ca, cb, t);
				else if (a is Vector4 va && b is Vector4 vb) m_Props[key] = (Vector4)Vector3.Lerp(va, vb, t);
				else if (a is Vector2 oa && b is Vector2 ob) m_Props[key] = Vector2.Lerp(oa, ob, t);
				else m_Props[key] = t < 1f ? (a ?? b) : (b ?? a);
			}
		}
		internal override Object CloneAsset()
		{
			return new Material(this);
		}
	}

	public class Renderer : Component
	{
		[SerializeField] internal Material[] m_Materials = new Material[0];
		bool m_Instanced;
		public bool enabled = true;
		public bool receiveShadows = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])(value ?? new Material[0]).Clone(); m_Instanced = false; } }
		/// <summary>The renderer's own copies of its materials, made on first use as Unity does.</summary>
		public Material material
		{
			get { Instance(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { sharedMaterial = value; m_Instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])(value ?? new Material[0]).Clone(); m_Instanced = true; }
		}
		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null) { var m = new Material(m_Materials[i]); m.name = m_Materials[i].name + " (Instance)"; m_Materials[i] = m; }
		}
		/// <summary>
		/// The box is built from the position and scale alone in this stub, unlike Unity, which
		/// gives the world bounds of the rendered geometry.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer
	{
		public float startWidth = 1f, endWidth = 1f, time = 5f;
		public void Clear() { }
	}
	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Mesh m_Mesh;
		[SerializeField] float[] m_BlendWeights = new float[0];
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public float GetBlendShapeWeight(int index) { return index >= 0 && index < m_BlendWeights.Length ? m_BlendWeights[index] : 0f; }
		public void SetBlendShapeWeight(int index, float value)
		{
			if (index < 0) return;
			if (index >= m_BlendWeights.Length) Array.Resize(ref m_BlendWeights, index + 1);
			m_BlendWeights[index] = value;
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		/// <summary>
		/// Unlike Unity, the getter here hands back the shared mesh itself instead of making a copy
		/// of it for this filter on first use.
		/// </summary>
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// These are plain arrays handed out by reference, unlike Unity, whose mesh getters return
		/// copies that must be assigned back for changes to take effect.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		readonly List<int[]> m_SubMeshes = new List<int[]>();
		public int subMeshCount
		{
			get { return Math.Max(1, m_SubMeshes.Count); }
			set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1); }
		}
		public void SetTriangles(int[] tris, int submesh)
		{
			subMeshCount = Math.Max(subMeshCount, submesh + 1);
			m_SubMeshes[submesh] = tris;
			triangles = m_SubMeshes.SelectMany(t => t).ToArray();
		}
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; m_SubMeshes.Clear(); }
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				var b = new Bounds(vertices[0], Vector3.zero);
				foreach (var v in vertices) b.Encapsulate(v);
				return b;
			}
			// Assigned bounds are dropped in this stub, unlike Unity, which keeps them until the
			// bounds are recalculated.
			set { }
		}
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				var f = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
				n[triangles[i]] += f; n[triangles[i + 1]] += f; n[triangles[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, spotAngle = 30f, shadowStrength = 1f, bounceIntensity = 1f;
		public int cullingMask = -1;
	}

	public class Projector : Behaviour
	{
		public Material material;
		public float nearClipPlane = 0.1f, farClipPlane = 100f, fieldOfView = 30f, aspectRatio = 1f, orthographicSize = 10f;
		public bool orthographic;
	}

	public class Skybox : Behaviour { public Material material; }

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class GL
	{
		public static bool wireframe;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
	}
}
