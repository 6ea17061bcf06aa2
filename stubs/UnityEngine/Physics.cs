// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies and ray casts. Rays hit sphere, box
// and capsule colliders (placed, turned and scaled with their objects); rigidbodies keep the values the
// code sets (forces change the velocity) but there is no simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class PhysicMaterial : Object { public float bounciness, dynamicFriction = 0.6f, staticFriction = 0.6f; }

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material, sharedMaterial;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public abstract Bounds bounds { get; }
		/// <summary>The nearest hit of the ray on this collider within maxDistance.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float d; Vector3 n;
			if (!enabled || !gameObject.activeInHierarchy || !Intersect(ray, out d, out n) || d > maxDistance) return false;
			hit = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
			return true;
		}
		internal abstract bool Intersect(Ray ray, out float distance, out Vector3 normal);

		// Works in the collider's unscaled local frame: the ray is brought there, scaled by the object's scale.
		internal bool LocalRay(Ray ray, out Vector3 o, out Vector3 dir, out float scaleToWorld)
		{
			var t = transform;
			o = t.InverseTransformPoint(ray.origin);
			Vector3 end = t.InverseTransformPoint(ray.origin + ray.direction);
			dir = end - o;
			scaleToWorld = dir.magnitude;
			if (scaleToWorld < 1E-9f) return false;
			dir /= scaleToWorld;
			scaleToWorld = 1f / scaleToWorld;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); } }
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = transform.TransformPoint(center);
			return RaySphere(ray.origin, ray.direction, c, WorldRadius, out distance, out normal);
		}
		internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			Vector3 oc = o - c;
			float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - r * r, disc = b * b - cc;
			if (disc < 0f) return false;
			float s = Mathf.Sqrt(disc), t = -b - s;
			if (t < 0f) t = -b + s;
			if (t < 0f) return false;
			// A ray that starts inside the sphere hits at distance 0 in this stub (so do capsule
			// caps), unlike Unity, where a ray cast does not detect colliders whose volume
			// contains its origin.
			if (cc < 0f) t = 0f;
			distance = t;
			normal = (o + d * t - c).normalized;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			Vector3 o, d; float k;
			if (!LocalRay(ray, out o, out d, out k)) return false;
			var box = new Bounds(center, size);
			float local;
			if (!box.IntersectRay(new Ray(o, d), out local)) return false;
			Vector3 p = o + d * local, rel = p - center, ext = size * 0.5f;
			int axis = 0; float best = -1f;
			for (int i = 0; i < 3; i++) { float v = ext[i] > 0f ? Mathf.Abs(rel[i]) / ext[i] : 0f; if (v > best) { best = v; axis = i; } }
			Vector3 n = Vector3.zero; n[axis] = Mathf.Sign(rel[axis]);
			distance = local * k;
			normal = transform.TransformDirection(n).normalized;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		public override Bounds bounds
		{
			get
			{
				Vector3 a, b; float r; World(out a, out b, out r);
				var bb = new Bounds(a, Vector3.one * r * 2f);
				bb.Encapsulate(new Bounds(b, Vector3.one * r * 2f));
				return bb;
			}
		}
		void World(out Vector3 a, out Vector3 b, out float r)
		{
			var s = transform.lossyScale;
			Vector3 axis = Vector3.zero; axis[direction] = 1f;
			float across = 0f;
			for (int i = 0; i < 3; i++) if (i != direction) across = Mathf.Max(across, Mathf.Abs(s[i]));
			r = radius * across;
			float half = Mathf.Max(0f, height * Mathf.Abs(s[direction]) * 0.5f - r);
			Vector3 c = transform.TransformPoint(center), w = transform.TransformDirection(axis).normalized;
			a = c - w * half; b = c + w * half;
		}
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 a, b; float r; World(out a, out b, out r);
			distance = float.MaxValue; normal = Vector3.zero;
			bool hit = false;
			float t; Vector3 n;
			if (SphereCollider.RaySphere(ray.origin, ray.direction, a, r, out t, out n) && t < distance) { distance = t; normal = n; hit = true; }
			if (SphereCollider.RaySphere(ray.origin, ray.direction, b, r, out t, out n) && t < distance) { distance = t; normal = n; hit = true; }
			// the cylinder between the caps
			Vector3 ab = b - a; float len = ab.magnitude;
			if (len > 1E-6f)
			{
				Vector3 u = ab / len, ao = ray.origin - a;
				Vector3 dp = ray.direction - u * Vector3.Dot(ray.direction, u), op = ao - u * Vector3.Dot(ao, u);
				float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - r * r;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1E-9f && disc >= 0f)
				{
					float s = Mathf.Sqrt(disc);
					foreach (var tc in new[] { (-qb - s) / (2f * qa), (-qb + s) / (2f * qa) })
					{
						if (tc < 0f) continue;
						float along = Vector3.Dot(ao + ray.direction * tc, u);
						if (along < 0f || along > len) continue;
						if (tc < distance) { distance = tc; Vector3 p = ray.GetPoint(tc); normal = (p - (a + u * along)).normalized; hit = true; }
						break;
					}
				}
			}
			return hit;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f, sleepThreshold = 0.005f, maxDepenetrationVelocity = 1E+32f;
		public bool isKinematic, useGravity = true, freezeRotation, detectCollisions = true;
		public RigidbodyInterpolation interpolation;
		/// <summary>
		/// Setting position moves the transform at once in this stub, unlike Unity, which moves the
		/// body and updates the transform only after the next physics step.
		/// </summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			// The velocity changes at once in this stub, unlike Unity, which gathers added forces
			// and applies them during the next physics step.
			velocity += Change(force, mode);
		}
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += Change(torque, mode); }
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return f * Time.fixedDeltaTime / Mathf.Max(mass, 1E-6f);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / Mathf.Max(mass, 1E-6f);
				default: return f;
			}
		}
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;

		static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
		{
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, maxDistance)) yield return h;
			}
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = Hits(ray, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
			return hit.collider != null;
		}
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask); }
		/// <summary>
		/// The hits come sorted by distance here, while Unity makes no promise about the order of
		/// RaycastAll results.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Hits(ray, maxDistance, layerMask).OrderBy(h => h.distance).ToArray(); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }
	}

	public struct LayerMask
	{
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
	}
}
