// Stand-in for the Unity engine (UnityEngine): ray casts against box colliders (no simulation),
// RaycastHit and LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of colliders: something a ray can hit.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		internal override bool IsOn { get { return enabled; } }
		/// <summary>Distance along the ray to the hit, or false.</summary>
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0f; return false; }
	}

	/// <summary>A box (center, size) in the local space of its transform.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>Slab test along the box's world axes; a flat (zero-scaled) axis makes a plate that is hit face-on but not edge-on. A ray that starts inside the box does not hit it, as in Unity.</summary>
		internal override bool Intersect(Ray ray, out float distance)
		{
			distance = 0f;
			Transform t = transform;
			Vector3 c = t.TransformPoint(center);
			Vector3[] axes = { t.TransformPoint(center + new Vector3(size.x * 0.5f, 0f, 0f)) - c,
				t.TransformPoint(center + new Vector3(0f, size.y * 0.5f, 0f)) - c,
				t.TransformPoint(center + new Vector3(0f, 0f, size.z * 0.5f)) - c };
			Vector3 o = ray.origin - c;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float half = axes[i].magnitude;
				Vector3 u = half > 1e-6f ? axes[i] / half : Vector3.Cross(axes[(i + 1) % 3], axes[(i + 2) % 3]).normalized;
				if (half <= 1e-6f) half = 0f;
				float oi = Vector3.Dot(o, u), di = Vector3.Dot(ray.direction, u);
				if (Mathf.Abs(di) < 1e-6f)
				{
					if (half == 0f || oi < -half || oi > half) return false;
					continue;
				}
				float a = (-half - oi) / di, b = (half - oi) / di;
				if (a > b) { float s = a; a = b; b = s; }
				if (a > near) near = a;
				if (b < far) far = b;
				if (near > far) return false;
			}
			if (near < 0f) return false;
			distance = near;
			return true;
		}

		internal override void CopyFrom(Component src)
		{
			BoxCollider c = (BoxCollider)src;
			enabled = c.enabled; center = c.center; size = c.size;
		}
	}

	/// <summary>What a ray cast hit.</summary>
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	/// <summary>Ray casts against the enabled colliders of active objects on the mask's layers.</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>The nearest hit within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (Component c in Engine.s_Components)
			{
				Collider col = c as Collider;
				if (col == null || col.m_Destroyed || !col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0 || !col.gameObject.activeInHierarchy) continue;
				float d;
				if (!col.Intersect(ray, out d) || d > distance || (found && d >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = col };
				found = true;
			}
			return found;
		}
	}

	/// <summary>A set of layers as a bit mask; layer names get numbers on first use.</summary>
	public struct LayerMask
	{
		private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int> { { "Default", 0 } };
		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		/// <summary>The layer's number: a new name gets the next free user layer (8 and up) and keeps it.</summary>
		public static int NameToLayer(string layerName)
		{
			int n;
			if (!s_Layers.TryGetValue(layerName, out n)) s_Layers[layerName] = n = 8 + s_Layers.Count - 1;
			return n;
		}
	}
}
