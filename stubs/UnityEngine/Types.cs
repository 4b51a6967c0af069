// Stand-in for Unity 4's value types and static helpers that the game's scripts call: vectors,
// colour, Mathf (System.Math rounding, half to even, as Unity), Random, Time, Debug and Screen.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		private static readonly System.Random source = new System.Random();
		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) { return source.Next(min, max); }
	}

	public static class Time
	{
		/// <summary>Game time: the frames run so far, 0.02 s each.</summary>
		public static float time { get { return Engine.frameCount * Engine.frameTime; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard output in this stub, where Unity sends them to its own console
		/// and log file.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum ScreenOrientation { Unknown, Portrait }

	public static class Screen
	{
		/// <summary>
		/// A plain field in this stub: setting it only stores the value, whereas Unity's property
		/// turns the device's screen.
		/// </summary>
		public static ScreenOrientation orientation;
	}
}
