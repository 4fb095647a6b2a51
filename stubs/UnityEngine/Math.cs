// Stand-in for the Unity engine, which can't run here: vectors, rotations held as plain Euler
// angles, and the maths that src/ calls.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public static readonly Vector3 zero = new Vector3(), forward = new Vector3(0, 0, 1);
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion();
		Vector3 angles;

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { angles = euler };
		}

		public Vector3 eulerAngles {
			// Returns the stored angles wrapped into 0 to 360, unlike Unity, which derives them
			// from the rotation and may give another equivalent triple.
			get { return new Vector3(Mathf.Repeat(angles.x, 360), Mathf.Repeat(angles.y, 360), Mathf.Repeat(angles.z, 360)); }
		}

		// Turns about z, then x, then y, as Unity applies Euler angles.
		public static Vector3 operator *(Quaternion rotation, Vector3 v) {
			Vector3 a = rotation.angles * (MathF.PI / 180);
			v = new Vector3(v.x * MathF.Cos(a.z) - v.y * MathF.Sin(a.z), v.x * MathF.Sin(a.z) + v.y * MathF.Cos(a.z), v.z);
			v = new Vector3(v.x, v.y * MathF.Cos(a.x) - v.z * MathF.Sin(a.x), v.y * MathF.Sin(a.x) + v.z * MathF.Cos(a.x));
			return new Vector3(v.x * MathF.Cos(a.y) + v.z * MathF.Sin(a.y), v.y, v.z * MathF.Cos(a.y) - v.x * MathF.Sin(a.y));
		}
	}

	public static class Mathf {
		public static float Repeat(float t, float length) {
			return t - MathF.Floor(t / length) * length;
		}

		public static int RoundToInt(float f) {
			return (int)MathF.Round(f);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// The result never reaches max here, whereas Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}
