// Stand-in for the Leap Motion SDK and device, which can't be had here: only the members that the
// project's scripts and the example host use. The host hands the device each frame it plays.
using System.Collections.Generic;

namespace Leap
{
	public struct Vector
	{
		public float x, y, z;

		public Vector (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float this [int index] => index == 0 ? x : index == 1 ? y : z;
	}

	// A new Finger is one that is not seen: not extended, with no velocity.
	public class Finger
	{
		public enum FingerType
		{
			TYPE_THUMB,
			TYPE_INDEX,
			TYPE_MIDDLE,
			TYPE_RING,
			TYPE_PINKY
		}

		public FingerType Type;
		public bool IsExtended;
		public Vector TipVelocity;
	}

	public class FingerList : List<Finger>
	{
		// The fingers of one type.
		public FingerList FingerType (Finger.FingerType type)
		{
			FingerList fingers = new FingerList ();
			fingers.AddRange (FindAll (finger => finger.Type == type));
			return fingers;
		}
	}

	// Positions in millimetres, velocities in millimetres per second.
	public class Hand
	{
		public bool IsLeft;
		public Vector PalmPosition, PalmVelocity, PalmNormal;
		public float GrabStrength;
		public FingerList Fingers = new FingerList ();
	}

	public class HandList : List<Hand>
	{
	}

	public class InteractionBox
	{
	}

	public class Frame
	{
		// Microseconds.
		public long Timestamp;
		public HandList Hands = new HandList ();
		public InteractionBox InteractionBox = new InteractionBox ();
	}

	public class Controller
	{
		// The latest frame that the host handed to the device.
		public static Frame latest = new Frame ();

		public Frame Frame () => latest;
	}

	public static class UnityVectorExtension
	{
		// Millimetres to metres, with z turned to Unity's axis.
		public static UnityEngine.Vector3 ToUnityScaled (this Vector vector) => new UnityEngine.Vector3 (vector.x / 1000f, vector.y / 1000f, -vector.z / 1000f);
	}
}
