// Stand-in for the Unity engine (UnityEngine): the Quaternion rotation type, with Unity's results.
using System;

namespace UnityEngine
{
	/// <summary>A rotation as in Unity (left-handed, Y up, Z forward; Euler angles applied Z, then X, then Y).</summary>
	[Serializable]
	public struct Quaternion
	{
		public const float kEpsilon = 0.000001f;
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>Turn of angle degrees about axis (a zero axis gives identity).</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double mag = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
			if (mag < Vector3.kEpsilon) return identity;
			double half = angle * Math.PI / 360.0, s = Math.Sin(half) / mag;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		/// <summary>Rotation by z degrees about Z, then x about X, then y about Y (q = qy * qx * qz).</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		/// <summary>The Euler angles (degrees, 0..360) that Euler turns back into this rotation.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = qx * qx + qy * qy + qz * qz + qw * qw;
				double s = n > 0 ? 2.0 / n : 0;
				// Rotation matrix entries used by the Z-X-Y decomposition (R = Ry * Rx * Rz).
				double m00 = 1 - s * (qy * qy + qz * qz), m01 = s * (qx * qy - qw * qz), m02 = s * (qx * qz + qw * qy);
				double m10 = s * (qx * qy + qw * qz), m11 = 1 - s * (qx * qx + qz * qz), m12 = s * (qy * qz - qw * qx);
				double m22 = 1 - s * (qx * qx + qy * qy);
				double cx = Math.Sqrt(m02 * m02 + m22 * m22), ex = Math.Atan2(-m12, cx), ey, ez;
				if (cx > 1e-9) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
				else { ey = Math.Atan2(m12 < 0 ? m01 : -m01, m00); ez = 0; } // gimbal lock: all the turn goes to y
				return new Vector3(MakePositive(ex), MakePositive(ey), MakePositive(ez));
			}
		}

		/// <summary>Radians to degrees in 0..360, keeping Unity's small tolerance around 0.</summary>
		private static float MakePositive(double rad)
		{
			const double flip = -0.0001 * 180.0 / Math.PI;
			double deg = rad * 180.0 / Math.PI;
			if (deg < flip) deg += 360;
			else if (deg > 360 + flip) deg -= 360;
			return (float)(deg + 0.0);
		}

		/// <summary>Rotation whose Z axis looks along forward and whose Y axis leans to upwards.
		/// When they are parallel, the turn from Z to forward; a zero forward gives identity.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float mag = forward.magnitude;
			if (mag < Vector3.kEpsilon)
			{
				Debug.Log("Look rotation viewing vector is zero");
				return identity;
			}
			Vector3 zv = forward / mag;
			Vector3 xv = Vector3.Cross(upwards, zv);
			float xmag = xv.magnitude;
			if (xmag < Vector3.kEpsilon) return FromTo(Vector3.forward, zv);
			xv /= xmag;
			Vector3 yv = Vector3.Cross(zv, xv);
			return FromBasis(xv, yv, zv);
		}
		public void SetLookRotation(Vector3 view, Vector3 up) { this = LookRotation(view, up); }

		/// <summary>The shortest turn from unit vector f to unit vector t (half a turn about an axis across f when opposed).</summary>
		private static Quaternion FromTo(Vector3 f, Vector3 t)
		{
			float d = Vector3.Dot(f, t);
			if (d > 1f - kEpsilon) return identity;
			if (d < -1f + kEpsilon)
			{
				Vector3 a = Math.Abs(f.x) < Math.Abs(f.y)
					? (Math.Abs(f.x) < Math.Abs(f.z) ? Vector3.right : Vector3.forward)
					: (Math.Abs(f.y) < Math.Abs(f.z) ? Vector3.up : Vector3.forward);
				return AngleAxis(180f, Vector3.Cross(a, f));
			}
			return AngleAxis((float)(Math.Acos(d) * 180.0 / Math.PI), Vector3.Cross(f, t));
		}

		/// <summary>The rotation whose matrix has the orthonormal columns x, y, z.</summary>
		private static Quaternion FromBasis(Vector3 xv, Vector3 yv, Vector3 zv)
		{
			float[,] m = { { xv.x, yv.x, zv.x }, { xv.y, yv.y, zv.y }, { xv.z, yv.z, zv.z } };
			float[] q = new float[4];
			float trace = m[0, 0] + m[1, 1] + m[2, 2];
			if (trace > 0f)
			{
				float root = (float)Math.Sqrt(trace + 1f);
				q[3] = 0.5f * root;
				root = 0.5f / root;
				q[0] = (m[2, 1] - m[1, 2]) * root;
				q[1] = (m[0, 2] - m[2, 0]) * root;
				q[2] = (m[1, 0] - m[0, 1]) * root;
			}
			else
			{
				int i = 0;
				if (m[1, 1] > m[0, 0]) i = 1;
				if (m[2, 2] > m[i, i]) i = 2;
				int j = (i + 1) % 3, k = (j + 1) % 3;
				float root = (float)Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
				q[i] = 0.5f * root;
				root = 0.5f / root;
				q[3] = (m[k, j] - m[j, k]) * root;
				q[j] = (m[j, i] + m[i, j]) * root;
				q[k] = (m[k, i] + m[i, k]) * root;
			}
			float n = (float)Math.Sqrt(q[0] * q[0] + q[1] * q[1] + q[2] * q[2] + q[3] * q[3]);
			return new Quaternion(q[0] / n, q[1] / n, q[2] / n, q[3] / n);
		}

		/// <summary>The opposite turn (the conjugate, as Unity's rotations are unit length).</summary>
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		/// <summary>Angle in degrees (0..180) between two rotations; 0 when they are equal.</summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Mathf.Min(Math.Abs(Dot(a, b)), 1f);
			return dot > 1f - kEpsilon ? 0f : Mathf.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion operator *(Quaternion l, Quaternion r)
		{
			return new Quaternion(
				l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
				l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
				l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
				l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
		}

		/// <summary>The point turned by the rotation.</summary>
		public static Vector3 operator *(Quaternion q, Vector3 p)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
				(xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
				(xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
		}

		/// <summary>Equal as in Unity: the dot product is within 1e-6 of 1.</summary>
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1f - kEpsilon; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other) { return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
	}
}
