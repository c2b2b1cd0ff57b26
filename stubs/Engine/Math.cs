// Stand-in for the Unity engine's math types (Vector2, Vector3, Vector4, Quaternion, Matrix4x4,
// Color, Rect, Mathf, Random): only the members that the game's scripts and the host call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public Vector2 normalized => magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : zero;
		public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static Color Lerp(Color from, Color to, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
		// As in the engine, colours within a tiny distance of each other are equal.
		public static bool operator ==(Color p, Color q) => (p.r - q.r) * (p.r - q.r) + (p.g - q.g) * (p.g - q.g) + (p.b - q.b) * (p.b - q.b) + (p.a - q.a) * (p.a - q.a) < 1e-10f;
		public static bool operator !=(Color p, Color q) => !(p == q);
		public override bool Equals(object other) => other is Color c && this == c;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float length = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (length < 1e-6f) return identity;
			float half = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half) / length;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		// The engine's order: roll about z, then pitch about x, then yaw about y.
		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

		public Vector3 eulerAngles
		{
			get
			{
				double m02 = 2.0 * (x * z + w * y), m22 = 1 - 2.0 * (x * x + y * y);
				double ex = Math.Atan2(2.0 * (w * x - y * z), Math.Sqrt(m02 * m02 + m22 * m22));
				double ey = Math.Atan2(m02, m22), ez = Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		/// <summary>
		/// Angles are rounded to four decimal places here, which Unity's eulerAngles does not do.
		/// </summary>
		private static float Degrees(double radians) => Mathf.Repeat((float)Math.Round(radians * 180 / Math.PI, 4), 360);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Matrix4x4
	{
		private float[] m; // row-major, 16 values

		public static Matrix4x4 identity => TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 cx = q * new Vector3(s.x, 0, 0), cy = q * new Vector3(0, s.y, 0), cz = q * new Vector3(0, 0, s.z);
			return new Matrix4x4 { m = new float[] { cx.x, cy.x, cz.x, pos.x, cx.y, cy.y, cz.y, pos.y, cx.z, cy.z, cz.z, pos.z, 0, 0, 0, 1 } };
		}

		/// <summary>
		/// A default matrix, with no values, leaves the point unchanged as the identity would,
		/// unlike Unity, whose default matrix is all zeros.
		/// </summary>
		public Vector3 MultiplyPoint3x4(Vector3 p) => m == null ? p : new Vector3(
			m[0] * p.x + m[1] * p.y + m[2] * p.z + m[3],
			m[4] * p.x + m[5] * p.y + m[6] * p.z + m[7],
			m[8] * p.x + m[9] * p.y + m[10] * p.z + m[11]);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => $"{x:0.#},{y:0.#} {width:0.#}x{height:0.#}";
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Abs(float f) => Math.Abs(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
	}

	public static class Random
	{
		private static System.Random random = new System.Random();
		/// <summary>
		/// System.Random gives a different sequence from Unity's generator for the same seed, so a
		/// seeded run here does not repeat the engine's numbers.
		/// </summary>
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
	}
}
