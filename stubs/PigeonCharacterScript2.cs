// Stand-in for the pigeon character asset, which can't be had here: Move really turns and moves
// the bird, Soar really switches it to soaring.
using UnityEngine;

public class PigeonCharacterScript2 : MonoBehaviour
{
	public bool soaring;

	public void Soar ()
	{
		soaring = true;
	}

	// Per second: turns about y by turn (1 is 180 degrees, as FlyController maps it), then moves
	// forward metres along the bird's forward.
	public void Move (float forward, float turn)
	{
		transform.rotation = Quaternion.Euler (0f, turn * 180f * Time.deltaTime, 0f) * transform.rotation;
		transform.position = transform.position + transform.forward * forward * Time.deltaTime;
	}
}
