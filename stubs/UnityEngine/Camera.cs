// Stand-in for the Unity engine (UnityEngine): Camera with its perspective and orthographic projection both
// ways (world, viewport and screen points, rays), Camera.main by the MainCamera tag, and frustum planes.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		float m_Aspect = -1f;

		public static Camera main
		{
			get
			{
				return Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c.CompareTag("MainCamera")).OrderBy(c => c.depth).FirstOrDefault();
			}
		}
		/// <summary>
		/// Gives Camera.main here, unlike Unity, where current is the camera being rendered at that
		/// moment and is null outside rendering callbacks.
		/// </summary>
		public static Camera current { get { return main; } }

		public int pixelWidth { get { return Mathf.RoundToInt(rect.width * Screen.width); } }
		public int pixelHeight { get { return Mathf.RoundToInt(rect.height * Screen.height); } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight); }
			set { m_Aspect = value; }
		}
		/// <summary>
		/// Always zero in this stub, whereas Unity reports the camera's movement over the last
		/// frame.
		/// </summary>
		public Vector3 velocity { get { return Vector3.zero; } }

		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(v.z), w = h * aspect;
			if (!orthographic && Mathf.Abs(v.z) < 1E-6f) return new Vector3(0.5f, 0.5f, v.z);
			if (!orthographic && v.z < 0f) { h = -h; w = -w; }
			return new Vector3(0.5f + 0.5f * v.x / Mathf.Abs(w) * Mathf.Sign(w), 0.5f + 0.5f * v.y / Mathf.Abs(h) * Mathf.Sign(h), v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z), w = h * aspect;
			var local = new Vector3((v.x - 0.5f) * 2f * w, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.forward);
			return new Ray(near, near - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }

		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				// camera space looks down -z, as in Unity's view matrix
				var flip = Matrix4x4.identity; flip.m22 = -1f;
				return flip * transform.worldToLocalMatrix;
			}
		}
		public Matrix4x4 projectionMatrix
		{
			get
			{
				var m = new Matrix4x4();
				float n = nearClipPlane, f = farClipPlane;
				if (orthographic)
				{
					m.m00 = 1f / (orthographicSize * aspect); m.m11 = 1f / orthographicSize; m.m22 = -2f / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1f;
				}
				else
				{
					float t = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
					m.m00 = t / aspect; m.m11 = t; m.m22 = -(f + n) / (f - n); m.m23 = -2f * f * n / (f - n); m.m32 = -1f;
				}
				return m;
			}
		}
	}

	public static class GeometryUtility
	{
		/// <summary>The six planes of the camera's view volume (left, right, bottom, top, near, far), normals pointing inwards.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			var t = cam.transform;
			Vector3 c = t.position, f = t.forward;
			Vector3 Corner(float x, float y, float z) { return cam.ViewportToWorldPoint(new Vector3(x, y, z)); }
			float n = cam.nearClipPlane, far = cam.farClipPlane;
			Vector3 nbl = Corner(0, 0, n), nbr = Corner(1, 0, n), ntl = Corner(0, 1, n), ntr = Corner(1, 1, n);
			Vector3 fbl = Corner(0, 0, far), fbr = Corner(1, 0, far), ftl = Corner(0, 1, far), ftr = Corner(1, 1, far);
			var planes = new[]
			{
				new Plane(nbl, fbl, ftl), new Plane(nbr, ntr, ftr), new Plane(nbl, nbr, fbr),
				new Plane(ntl, ftl, ftr), new Plane(f, c + f * n), new Plane(-f, c + f * far)
			};
			Vector3 inside = c + f * (n + far) * 0.5f;
			for (int i = 0; i < planes.Length; i++)
				if (planes[i].GetDistanceToPoint(inside) < 0f) planes[i] = new Plane(-planes[i].normal, -planes[i].distance);
			return planes;
		}
	}
}
