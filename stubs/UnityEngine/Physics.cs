// Stand-in for the Unity engine's physics: colliders as axis-aligned bounds, raycasts and overlap tests against them, Rigidbody velocity and forces (no gravity, no collisions), WheelCollider.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Every collider is treated as a box here; in Unity center and size belong to BoxCollider, not
	/// to Collider.
	/// </summary>
	public class Collider : Component
	{
		bool isEnabled = true;
		public bool enabled { get => isEnabled; set => isEnabled = value; }
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			Vector3 e = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider { }

	/// <summary>
	/// Derives from Component in this stub, so Raycast and OverlapSphere never see it; in Unity
	/// WheelCollider is a Collider.
	/// </summary>
	public class WheelCollider : Component
	{
		public float steerAngle;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider.transform;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>A force over one fixed step on a body of mass 1; a kinematic body ignores it.</summary>
		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force * Time.fixedDeltaTime;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider the ray enters; one that holds the origin is not hit, as in Unity.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0f) return false;
			bool found = false;
			foreach (Collider c in Host.Live(typeof(Collider)))
			{
				if (!c.enabled) continue;
				c.Bounds(out Vector3 min, out Vector3 max);
				if (Enter(origin, d, min, max, out float t) && t <= maxDistance)
				{
					maxDistance = t;
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var hits = new System.Collections.Generic.List<Collider>();
			foreach (Collider c in Host.Live(typeof(Collider)))
			{
				if (!c.enabled) continue;
				c.Bounds(out Vector3 min, out Vector3 max);
				Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if (Vector3.Distance(p, position) <= radius) hits.Add(c);
			}
			return hits.ToArray();
		}

		static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			t = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Math.Abs(da) < 1e-9f)
				{
					if (oa < lo || oa > hi) return false;
					continue;
				}
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			t = near;
			return near >= 0f;
		}
	}
}
