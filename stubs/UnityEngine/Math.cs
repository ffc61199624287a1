// Stand-in for Unity's math value types: Vector2, Vector3, Quaternion (Unity's Z-X-Y Euler order), Color, Rect, Mathf, Random.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) { return Vector3.MoveTowards(current, target, maxDistanceDelta); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { var d = a - b; return d.x * d.x + d.y * d.y < 1e-10f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object o) { return o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode() { return (x, y).GetHashCode(); }
		public override string ToString() { return $"({x:F1}, {y:F1})"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { var d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return $"({x:F1}, {y:F1}, {z:F1})"; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity の順: z, x, y の順に回す
		public static Quaternion Euler(float x, float y, float z) {
			Quaternion axis(float deg, float ax, float ay, float az) {
				double h = deg * Mathf.Deg2Rad / 2, s = Math.Sin(h);
				return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(h));
			}
			return axis(y, 0, 1, 0) * axis(x, 1, 0, 0) * axis(z, 0, 0, 1);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public Vector3 eulerAngles {
			get {
				double sx = Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))), ex = Math.Asin(sx), ey, ez;
				if (Math.Abs(sx) < 0.99999) {
					ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				float deg(double r) { float d = (float)(r * Mathf.Rad2Deg) % 360f; return d < 0 ? d + 360f : d; }
				return new Vector3(deg(ex), deg(ey), deg(ez));
			}
			set { this = Euler(value); }
		}
		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static float Angle(Quaternion a, Quaternion b) {
			float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return d > 1f - 1e-6f ? 0f : (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
		}
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
			float d = Dot(a, b);
			if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			double th = Math.Acos(Math.Min(d, 1f)), s = Math.Sin(th);
			float wa = s < 1e-6 ? 1 - t : (float)(Math.Sin((1 - t) * th) / s), wb = s < 1e-6 ? t : (float)(Math.Sin(t * th) / s);
			return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
		}
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle(from, to);
			return angle == 0 ? to : SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1f - 1e-6f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
		public override int GetHashCode() { return (x, y, z, w).GetHashCode(); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
		public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
		public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
		public static Color operator *(Color x, float d) { return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }
		public static Color operator *(float d, Color x) { return x * d; }
		public static Color operator /(Color x, float d) { return new Color(x.r / d, x.g / d, x.b / d, x.a / d); }
		public static bool operator ==(Color x, Color y) { var d = x - y; return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 1e-10f; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
		public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
		public override string ToString() { return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Abs(float v) { return Math.Abs(v); }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>
		/// The result runs from min up to but never reaching max, since NextDouble stays below 1;
		/// Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
