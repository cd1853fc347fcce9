// Stand-in for the Unity engine's math types: the members that the scripts and the stand-ins call. Not Unity's code.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp (t, 0, 1);
		public static Vector3 Reflect (Vector3 inDirection, Vector3 inNormal) => inDirection - inNormal * (2 * Dot (inDirection, inNormal));
		public float magnitude => MathF.Sqrt (Dot (this, this));
		/// <summary>
		/// A zero vector gives NaN here, whereas Unity's normalized returns the zero vector when
		/// the magnitude is very small.
		/// </summary>
		public Vector3 normalized => this * (1 / magnitude);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}
		/// <summary>Degrees, applied about z, then x, then y.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			Quaternion Axis (float deg, float ax, float ay, float az)
			{
				float h = deg * Mathf.Deg2Rad / 2, s = MathF.Sin (h);
				return new Quaternion (ax * s, ay * s, az * s, MathF.Cos (h));
			}
			return Axis (y, 0, 1, 0) * Axis (x, 1, 0, 0) * Axis (z, 0, 0, 1);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		public override string ToString () => $"({x:0}, {y:0}, {width:0}, {height:0})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color (1, 0, 0, 1);
		public static Color green => new Color (0, 1, 0, 1);
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);
		public static float Atan2 (float y, float x) => MathF.Atan2 (y, x);
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random (1);
		/// <summary>The int overload: max is excluded.</summary>
		public static int Range (int min, int max) => rng.Next (min, max);
	}
}
