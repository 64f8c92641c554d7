// Stand-in for the Unity engine (UnityEngine): the Rect math type, with Unity's results.
using System;

namespace UnityEngine
{
	/// <summary>An axis-aligned rectangle: position (x, y) and size, as in Unity.</summary>
	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		/// <summary>True when the point lies inside (min edges included, max edges excluded).</summary>
		public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
	}
}
