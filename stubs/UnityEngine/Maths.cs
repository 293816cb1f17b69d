// Stand-in for the Unity engine (not the engine): the vector, rotation and colour maths and the
// random numbers the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return Dot(this, this); } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Dot (Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return a * (1 / d); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 v = axis.normalized * (float)Math.Sin(angle * Mathf.Deg2Rad / 2);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(angle * Mathf.Deg2Rad / 2));
		}

		// Turns z degrees about z, then x about x, then y about y.
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		// Turns forward (z) onto the given direction, then rolls about it so that up points as
		// near to upwards as it can.
		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards)
		{
			// A zero forward gives a quarter turn about up in this stub, because the arc cosine of
			// zero is 90 degrees, while Unity logs that the viewing vector is zero and returns the
			// identity.
			Vector3 f = forward.normalized;
			Vector3 axis = Vector3.Cross(Vector3.forward, f);
			float angle = (float)Math.Acos(Math.Clamp(f.z, -1, 1)) * Mathf.Rad2Deg;
			Quaternion turn = AngleAxis(angle, axis.sqrMagnitude > 1e-10f ? axis : Vector3.up);
			Vector3 up = turn * Vector3.up;
			Vector3 wanted = upwards - Vector3.Dot(upwards, f) * f;
			float roll = (float)Math.Atan2(Vector3.Dot(Vector3.Cross(up, wanted), f), Vector3.Dot(up, wanted)) * Mathf.Rad2Deg;
			return AngleAxis(roll, f) * turn;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			return 2 * Vector3.Dot(u, v) * u + (q.w * q.w - Vector3.Dot(u, u)) * v + 2 * q.w * Vector3.Cross(u, v);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color operator + (Color c, Color d) { return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a); }
		public static Color operator * (float f, Color c) { return new Color(f * c.r, f * c.g, f * c.b, f * c.a); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Abs (float f) { return Math.Abs(f); }
		public static float Min (float a, float b) { return Math.Min(a, b); }
		public static float Max (float a, float b) { return Math.Max(a, b); }
		public static float Pow (float f, float p) { return (float)Math.Pow(f, p); }
		public static float Floor (float f) { return (float)Math.Floor(f); }
		// 1 for zero too.
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>
		/// Here max is never returned, as NextDouble stays below 1; Unity's float Range can return
		/// max as well.
		/// </summary>
		public static float Range (float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1));
				while (v.sqrMagnitude > 1);
				return v;
			}
		}
	}
}
