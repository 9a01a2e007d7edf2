// Plain stand-in of the Unity engine: vectors, rotations, rectangles and the math helpers src/ calls.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public void Normalize()
		{
			var m = magnitude;
			this = m > 1e-5f ? this / m : zero;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		/// <summary>
		/// Prints up to two decimals with trailing zeros dropped, such as "(1, 2.5, 0)", where
		/// Unity prints one fixed decimal, "(1.0, 2.5, 0.0)".
		/// </summary>
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			var half = degrees * MathF.PI / 360;
			var s = MathF.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
		}

		internal Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

		// Read back in [0, 360), to a thousandth of a degree so that 90 stays 90.
		public Vector3 eulerAngles
		{
			get
			{
				float r10 = 2 * (x * y + w * z), r11 = 1 - 2 * (x * x + z * z);
				var ex = MathF.Atan2(-2 * (y * z - w * x), MathF.Sqrt(r10 * r10 + r11 * r11));
				var ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				var ez = MathF.Atan2(r10, r11);
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(float radians)
		{
			var d = MathF.Round(radians * 180 / MathF.PI, 3);
			return d < 0 ? d + 360 : d >= 360 ? d - 360 : d + 0f;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		/// <summary>
		/// Prints only the four numbers, without Unity's "x:", "width:" labels and fixed two
		/// decimals.
		/// </summary>
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {width:0.##}, {height:0.##})");
	}

	public static class Mathf
	{
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Abs(float f) => MathF.Abs(f);
		public static float Floor(float f) => MathF.Floor(f);
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		/// <summary>
		/// NextDouble never returns 1, while Unity's Random.value can also return 1.0.
		/// </summary>
		public static float value => (float)source.NextDouble();
	}
}
