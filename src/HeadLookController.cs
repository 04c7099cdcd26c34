using UnityEngine;

/// <summary>
/// Turns a character's spine and head toward the target. Each BendingSegment is a chain of
/// transforms that shares one bend; non-affected joints are turned back toward the rotation they
/// had before the bend.
/// </summary>
public class HeadLookController : MonoBehaviour
{
	public BendingSegment[] segments;
	public NonAffectedJoints[] nonAffectedJoints;
	public Vector3 target;

	void Start ()
	{
		foreach (BendingSegment segment in segments) {
			// The character's own forward and up, in the space of the segment's parent.
			Quaternion parentInverse = Quaternion.Inverse (segment.firstTransform.parent.rotation);
			segment.referenceLookDir = parentInverse * transform.forward;
			segment.referenceUpDir = parentInverse * transform.up;
			segment.dirUp = segment.referenceUpDir;

			segment.chainLength = 1;
			for (Transform link = segment.lastTransform; link != segment.firstTransform; link = link.parent) {
				segment.chainLength++;
			}
			// Kept from lastTransform up to firstTransform.
			segment.origRotations = new Quaternion[segment.chainLength];
			Transform chain = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++) {
				segment.origRotations [i] = chain.localRotation;
				chain = chain.parent;
			}
		}
	}

	void LateUpdate ()
	{
		Quaternion[] jointRotations = new Quaternion[nonAffectedJoints.Length];
		for (int i = 0; i < nonAffectedJoints.Length; i++) {
			jointRotations [i] = nonAffectedJoints [i].joint.rotation;
		}

		foreach (BendingSegment segment in segments) {
			Transform chain = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++) {
				chain.localRotation = segment.origRotations [i];
				chain = chain.parent;
			}

			Quaternion parentRotation = segment.firstTransform.parent.rotation;
			Quaternion parentInverse = Quaternion.Inverse (parentRotation);
			Vector3 lookDir = parentInverse * (target - segment.lastTransform.position);
			float lookH = AngleAbout (segment.referenceLookDir, lookDir, segment.referenceUpDir);
			float lookV = AngleAbout (Vector3.ProjectOnPlane (lookDir, segment.referenceUpDir), lookDir, Vector3.Cross (segment.referenceUpDir, lookDir));

			segment.angleH = Mathf.Lerp (segment.angleH, Bend (segment, lookH), segment.responsiveness * Time.deltaTime);
			segment.angleV = Mathf.Lerp (segment.angleV, Bend (segment, lookV), segment.responsiveness * Time.deltaTime);

			// Down by angleV about the reference right, then round by angleH about the reference up,
			// shared equally over the chain.
			Vector3 referenceRightDir = Vector3.Cross (segment.referenceUpDir, segment.referenceLookDir);
			Quaternion bend = Quaternion.AngleAxis (segment.angleH, segment.referenceUpDir) * Quaternion.AngleAxis (segment.angleV, referenceRightDir);
			Quaternion share = Quaternion.Slerp (Quaternion.identity, parentRotation * bend * parentInverse, 1f / segment.chainLength);
			chain = segment.lastTransform;
			for (int i = 0; i < segment.chainLength; i++) {
				chain.rotation = share * chain.rotation;
				chain = chain.parent;
			}
		}

		for (int i = 0; i < nonAffectedJoints.Length; i++) {
			nonAffectedJoints [i].joint.rotation = Quaternion.Slerp (nonAffectedJoints [i].joint.rotation, jointRotations [i], nonAffectedJoints [i].effect);
		}
	}

	// No bend within thresholdAngleDifference; past it, bendingMultiplier of the rest, but at least
	// enough to leave no more than maxAngleDifference, and never more than maxBendingAngle.
	static float Bend (BendingSegment segment, float angle)
	{
		float size = Mathf.Abs (angle);
		if (size <= segment.thresholdAngleDifference) {
			return 0f;
		}
		size = Mathf.Max ((size - segment.thresholdAngleDifference) * segment.bendingMultiplier, size - segment.maxAngleDifference);
		return Mathf.Sign (angle) * Mathf.Min (size, segment.maxBendingAngle);
	}

	// Signed angle in degrees from one direction to another, both seen across the axis.
	static float AngleAbout (Vector3 from, Vector3 to, Vector3 axis)
	{
		axis = axis.normalized;
		from = Vector3.ProjectOnPlane (from, axis);
		to = Vector3.ProjectOnPlane (to, axis);
		return Mathf.Atan2 (Vector3.Dot (axis, Vector3.Cross (from, to)), Vector3.Dot (from, to)) * Mathf.Rad2Deg;
	}
}
