// Stand-in for Unity's math value types (Vector3, Vector2, Quaternion, Color, Bounds, Rect, Ray,
// LayerMask, Resolution) and Mathf and Random.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Vector3, this stub has no ==, indexer, Dot, Cross or Distance; only the
	/// members shown exist.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this(x, y, 0f) { }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 down { get { return new Vector2(0f, -1f); } }
		public static Vector2 left { get { return new Vector2(-1f, 0f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		/// <summary>
		/// Vector2 has only + here, without the -, * or magnitude Unity's Vector2 offers.
		/// </summary>
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	}

	// There is no rotation.
	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }

		public static Color Lerp (Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	/// <summary>
	/// An axis-aligned box; a new one is the point at the origin.
	/// </summary>
	public struct Bounds
	{
		public Vector3 min { get; private set; }
		public Vector3 max { get; private set; }

		public void Encapsulate (Vector3 point)
		{
			min = new Vector3(Mathf.Min(min.x, point.x), Mathf.Min(min.y, point.y), Mathf.Min(min.z, point.z));
			max = new Vector3(Mathf.Max(max.x, point.x), Mathf.Max(max.y, point.y), Mathf.Max(max.z, point.z));
		}

		// Grows the size by the amount, half on each side.
		public void Expand (float amount)
		{
			min -= Vector3.one * (amount / 2f);
			max += Vector3.one * (amount / 2f);
		}
	}

	/// <summary>
	/// Unity's Rect also has x, y, xMax, yMax and Contains; this stub only stores xMin, yMin, width
	/// and height.
	/// </summary>
	public struct Rect
	{
		public float xMin, yMin, width, height;

		public Rect (float x, float y, float width, float height) { xMin = x; yMin = y; this.width = width; this.height = height; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct LayerMask
	{
		int mask;

		public static implicit operator LayerMask (int mask) { return new LayerMask { mask = mask }; }
		public static implicit operator int (LayerMask layerMask) { return layerMask.mask; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;

		public static int RoundToInt (float f) { return (int)System.Math.Round(f); }
		public static float Sqrt (float f) { return (float)System.Math.Sqrt(f); }
		public static float Abs (float f) { return System.Math.Abs(f); }
		public static float Pow (float f, float p) { return (float)System.Math.Pow(f, p); }
		public static float Sin (float f) { return (float)System.Math.Sin(f); }
		public static float Cos (float f) { return (float)System.Math.Cos(f); }
		public static float Clamp01 (float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }
		/// <summary>
		/// Only an int Clamp exists here, while Unity's Mathf also clamps floats.
		/// </summary>
		public static int Clamp (int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float value { get { return (float)random.NextDouble(); } }

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (v.sqrMagnitude > 1f || v.sqrMagnitude < 1e-4f);
				return v.normalized;
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 v;
				do
				{
					v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
				}
				while (v.x * v.x + v.y * v.y > 1f);
				return v;
			}
		}

		public static float Range (float min, float max) { return min + value * (max - min); }

		// The upper bound is excluded.
		public static int Range (int min, int max) { return max > min ? random.Next(min, max) : min; }
	}
}
