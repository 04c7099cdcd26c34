using UnityEngine;

/// <summary>
/// Serializable so segments can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class BendingSegment 
{
	public Transform firstTransform;
	public Transform lastTransform;
	public float thresholdAngleDifference;
	
	public float bendingMultiplier = 0.6f;
	public float maxAngleDifference = 30.0f;		// Maximum difference between look direction and transform forward
	public float maxBendingAngle = 80.0f;			// Maximum angle for bending the object
	public float responsiveness = 5.0f;
	
	
	/// <summary>
	/// Internal fields hold runtime state and are not serialized by Unity.
	/// </summary>
	internal float angleH;			// Angle between transform forward and look direction (about transform up)
	internal float angleV;			// Angle between horizontal look direction and look direction (about transform right)
	
	internal Vector3 dirUp;
	
	internal Vector3 referenceLookDir;
	internal Vector3 referenceUpDir;
	
	
	
	internal int chainLength;
	internal Quaternion[] origRotations;		
}
