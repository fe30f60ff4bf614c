// Stands in for Unity's value types and math helpers: Vector2/3, Quaternion, Color, Rect,
// LayerMask, Mathf, Random.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public partial struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public partial struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public partial struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public partial struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public partial struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public int value;

		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

		// Named layers get the next free number from 8 on, the first time they are asked for.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int i = names.IndexOf(layerName);
			// An unknown name is added as a new layer and its number returned, while Unity's
			// NameToLayer gives -1 for a name not set up in the project.
			if (i < 0 && names.Count < 32)
			{
				names.Add(layerName);
				i = names.Count - 1;
			}
			return i;
		}

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (var n in layerNames)
				if (NameToLayer(n) >= 0)
					m |= 1 << NameToLayer(n);
			return m;
		}
	}

	public static partial class Mathf
	{
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
	}

	public static partial class Random
	{
		static readonly System.Random rng = new System.Random();

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
