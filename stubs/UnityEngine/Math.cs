// Stand-in for the Unity engine's math types, which can't be had here: only the members that the
// project's scripts, the example host and the pigeon stand-in call. The math is real;
// System.Numerics does the quaternion work.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0f, 0f, 0f);
		public static Vector3 up => new Vector3 (0f, 1f, 0f);
		public static Vector3 forward => new Vector3 (0f, 0f, 1f);
		/// <summary>
		/// Any index other than 0 or 1 gives z here, unlike Unity, which throws for an index
		/// outside 0 to 2.
		/// </summary>
		public float this [int index] => index == 0 ? x : index == 1 ? y : z;
		public float magnitude => Mathf.Sqrt (Dot (this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static implicit operator System.Numerics.Vector3 (Vector3 v) => new System.Numerics.Vector3 (v.x, v.y, v.z);
		public static implicit operator Vector3 (System.Numerics.Vector3 v) => new Vector3 (v.X, v.Y, v.Z);

		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross (Vector3 a, Vector3 b) => System.Numerics.Vector3.Cross (a, b);
		public static Vector3 ProjectOnPlane (Vector3 vector, Vector3 planeNormal) => vector - planeNormal * (Dot (vector, planeNormal) / Dot (planeNormal, planeNormal));

		/// <summary>
		/// A zero distance with a negative maxDistanceDelta gives NaN here, unlike Unity, which
		/// returns target.
		/// </summary>
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 rest = target - current;
			float distance = rest.magnitude;
			return distance <= maxDistanceDelta ? target : current + rest * (maxDistanceDelta / distance);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		// Unsigned angle in degrees; 0 when either vector has no length.
		public static float Angle (Vector2 from, Vector2 to)
		{
			float lengths = Mathf.Sqrt ((from.x * from.x + from.y * from.y) * (to.x * to.x + to.y * to.y));
			return lengths < 1e-10f ? 0f : Mathf.Acos (Math.Clamp ((from.x * to.x + from.y * to.y) / lengths, -1f, 1f)) * Mathf.Rad2Deg;
		}
	}

	public struct Quaternion
	{
		System.Numerics.Quaternion q;

		Quaternion (System.Numerics.Quaternion q)
		{
			this.q = q;
		}

		public static Quaternion identity => new Quaternion (System.Numerics.Quaternion.Identity);

		// Turns about z, then x, then y, as Unity does.
		public static Quaternion Euler (float x, float y, float z) => new Quaternion (System.Numerics.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion AngleAxis (float angle, Vector3 axis) => new Quaternion (System.Numerics.Quaternion.CreateFromAxisAngle (System.Numerics.Vector3.Normalize (axis), angle * Mathf.Deg2Rad));
		public static Quaternion Inverse (Quaternion rotation) => new Quaternion (System.Numerics.Quaternion.Inverse (rotation.q));
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => new Quaternion (System.Numerics.Quaternion.Slerp (a.q, b.q, Math.Clamp (t, 0f, 1f)));
		public static float Angle (Quaternion a, Quaternion b) => 2f * Mathf.Acos (Math.Min (Mathf.Abs (System.Numerics.Quaternion.Dot (a.q, b.q)), 1f)) * Mathf.Rad2Deg;

		/// <summary>
		/// Slerp clamps the fraction, so a negative maxDegreesDelta returns from here, unlike
		/// Unity, which turns away from to.
		/// </summary>
		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle (from, to);
			return angle == 0f ? to : Slerp (from, to, maxDegreesDelta / angle);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Vector3 operator * (Quaternion rotation, Vector3 point) => System.Numerics.Vector3.Transform (point, rotation.q);
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs (float f) => Math.Abs (f);
		public static float Sqrt (float f) => MathF.Sqrt (f);
		public static float Acos (float f) => MathF.Acos (f);
		public static float Tan (float f) => MathF.Tan (f);
		public static float Atan2 (float y, float x) => MathF.Atan2 (y, x);
		public static float Min (float a, float b) => Math.Min (a, b);
		public static float Max (float a, float b) => Math.Max (a, b);
		public static float Sign (float f) => f >= 0f ? 1f : -1f;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);
	}
}
