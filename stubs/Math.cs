// Stand-in for the Unity engine's math and value types (Vector2/3, Quaternion, Mathf, Random, Color), its inspector attributes and Debug.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0f ? target : current + d / m * maxDistanceDelta;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	// 回転は角度を覚えるだけ(描画しないので)
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180.0 / Math.PI);
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		/// <summary>
		/// Only the int overload exists here; Unity also clamps floats.
		/// </summary>
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Log10(float f) => (float)Math.Log10(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		/// <summary>
		/// Seeding uses System.Random, so a given seed yields a different sequence than Unity's
		/// generator.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }
		// int: max は含まない(max <= min なら min)
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		// float: min も max も含む
		public static float Range(float min, float max) => min + (max - min) * (rng.Next(0x1000001) / (float)0x1000000);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class MultilineAttribute : Attribute
	{
		public MultilineAttribute() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
