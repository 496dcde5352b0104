// Stand-in for Unity's Quaternion (engine not rebuilt): rotations in Unity's left-handed space, angles in degrees, Euler order Z, then X, then Y.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion
	{
		public const float kEpsilon = 1E-06f;
		public float x, y, z, w;

		public Quaternion(float inX, float inY, float inZ, float inW) { x = inX; y = inY; z = inZ; w = inW; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Angles (degrees, each in [0,360)) of the rotation Euler(x, y, z): pitch kept in [-90,90], roll 0 at the poles.
		public Vector3 eulerAngles
		{
			get
			{
				double n = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
				double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				double m12 = 2 * (qy * qz - qw * qx);
				double ax, ay, az;
				if (Math.Abs(m12) < 0.9999995)
				{
					ax = Math.Asin(-m12);
					ay = Math.Atan2(2 * (qx * qz + qw * qy), 1 - 2 * (qx * qx + qy * qy));
					az = Math.Atan2(2 * (qx * qy + qw * qz), 1 - 2 * (qx * qx + qz * qz));
				}
				else
				{
					ax = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ay = Math.Atan2(-2 * (qx * qz - qw * qy), 1 - 2 * (qy * qy + qz * qz));
					az = 0;
				}
				return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
			}
			set { this = Euler(value); }
		}

		static float Wrap(double inRadians)
		{
			float a = (float)(inRadians * (180.0 / Math.PI) % 360.0);
			if (a < 0f) a += 360f;
			return a >= 360f ? 0f : a;
		}

		public static Quaternion Euler(float inX, float inY, float inZ)
		{
			return AngleAxis(inY, Vector3.up) * AngleAxis(inX, Vector3.right) * AngleAxis(inZ, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 inEuler) { return Euler(inEuler.x, inEuler.y, inEuler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			if (axis.sqrMagnitude < Mathf.Epsilon) return identity;
			Vector3 n = axis.normalized;
			double h = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Dot(a, b);
			return d > 1f - kEpsilon ? 0f : (float)Math.Acos(Math.Min(Math.Abs(d), 1f)) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			// Shortest arc: axis f x t, half angle from (f x (f + t), |f + t|^2 / 2), which stays exact near opposite directions.
			Vector3 f = fromDirection.normalized, t = toDirection.normalized, s = f + t;
			Vector3 c = Vector3.Cross(f, s);
			if (c.sqrMagnitude < 1E-24f)
			{
				if (Vector3.Dot(f, t) >= 0f) return identity;
				// Opposite: half turn about the axis across f nearest to world up (world right when f is vertical).
				Vector3 a = Vector3.up - f * f.y;
				if (a.sqrMagnitude < 1E-06f) a = Vector3.right - f * f.x;
				return AngleAxis(180f, a);
			}
			return Normalize(new Quaternion(c.x, c.y, c.z, s.sqrMagnitude * 0.5f));
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity without the warning Unity logs for a zero viewing
			// vector.
			if (f.sqrMagnitude < 0.5f) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1E-10f) return FromToRotation(Vector3.forward, f);
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			// Rotation matrix with columns r, u, f (maps right, up, forward onto them).
			float m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
			float tr = m00 + m11 + m22, s;
			Quaternion q;
			if (tr > 0f)
			{
				s = (float)Math.Sqrt(tr + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float n = (float)Math.Sqrt(Dot(q, q));
			return n < Mathf.Epsilon ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float sb = Dot(a, b) < 0f ? -t : t, sa = 1f - t;
			return Normalize(new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float d = Dot(a, b);
			if (d < 0f) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			if (d > 0.9995f) return Lerp(a, b, t);
			double th = Math.Acos(d), sn = Math.Sin(th);
			float sa = (float)(Math.Sin((1 - t) * th) / sn), sb = (float)(Math.Sin(t * th) / sn);
			return new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
		}

		public static Quaternion operator *(Quaternion l, Quaternion r)
		{
			return new Quaternion(
				l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
				l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
				l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
				l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + w*t + q.xyz x t, with t = 2 * (q.xyz x v)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1f - kEpsilon; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other) { return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(" + x.ToString("F1", c) + ", " + y.ToString("F1", c) + ", " + z.ToString("F1", c) + ", " + w.ToString("F1", c) + ")";
		}
	}
}
