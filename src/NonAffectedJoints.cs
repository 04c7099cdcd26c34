/*
 * Serializable pairing of a joint Transform with a float effect value.
 */
using System;
using UnityEngine;

[Serializable]
public class NonAffectedJoints
{
	public Transform joint;
	public float effect;
}
