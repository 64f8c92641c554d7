// Stand-in for the Unity engine (UnityEngine): Camera, projecting between the world and the
// 480 x 800 screen (orthographic or perspective), and Ray.
using System;

namespace UnityEngine
{
	/// <summary>A view of the world: its pose, projection, culling mask and drawing order (depth).</summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public float depth;

		internal float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Half the view's height at the given distance in front of the camera.</summary>
		private float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		/// <summary>The ray from the near plane through a screen point (pixels from the bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			float h = HalfHeight(nearClipPlane);
			Vector3 local = new Vector3(nx * h * aspect, ny * h, nearClipPlane);
			Vector3 origin = t.position + t.rotation * local;
			Vector3 dir = orthographic ? t.forward : t.rotation * local;
			return new Ray(origin, dir);
		}

		/// <summary>Screen pixels (from the bottom left) of a world point; z is its distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float h = HalfHeight(local.z);
			if (h == 0f) return new Vector3(float.NaN, float.NaN, local.z);
			return new Vector3((local.x / (h * aspect) + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
		}

		internal override void CopyFrom(Component src)
		{
			Camera c = (Camera)src;
			orthographic = c.orthographic; orthographicSize = c.orthographicSize; fieldOfView = c.fieldOfView;
			nearClipPlane = c.nearClipPlane; farClipPlane = c.farClipPlane; cullingMask = c.cullingMask; depth = c.depth;
		}
	}

	/// <summary>A half-line: origin and unit direction.</summary>
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
	}
}
