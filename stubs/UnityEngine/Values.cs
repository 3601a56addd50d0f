// Stand-in for the Unity engine: the value types and maths the scripts use.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => a * -1f;
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public float magnitude => MathF.Sqrt(Dot(this, this));
		/// <summary>
		/// Only an exact zero length gives zero here; Unity also gives zero for lengths up to 1e-5.
		/// </summary>
		public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		/// <summary>
		/// t is not clamped here, while Unity's Color.Lerp clamps it to 0–1.
		/// </summary>
		public static Color Lerp(Color p, Color q, float t) => new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
	}

	// Only the HUD's labels are kept, not where they stand.
	public struct Rect {
		public Rect(float x, float y, float width, float height) {}
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
	}

	public struct GradientColorKey {
		public Color color;
		public float time;
		public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
	}

	public class Gradient {
		public GradientColorKey[] colorKeys;
		// Blends the two keys around t.
		public Color Evaluate(float t) {
			var a = colorKeys[0];
			foreach(var b in colorKeys) {
				if(t <= b.time) return b.time > a.time ? Color.Lerp(a.color, b.color, (t - a.time) / (b.time - a.time)) : b.color;
				a = b;
			}
			return a.color;
		}
	}
}
