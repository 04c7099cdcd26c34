/*
 * Each frame, places this object above the collider under the mouse, at a height the arrow keys
 * adjust, and points the head-look target at it.
 */
using UnityEngine;

public class CursorHit : MonoBehaviour {
	public HeadLookController headLook;
	
	private float offset = 1.5f;
	
	void LateUpdate () {
		if(Input.GetKey(KeyCode.UpArrow))
		{
			offset += Time.deltaTime;
		}
		if(Input.GetKey(KeyCode.DownArrow))
		{
			offset -= Time.deltaTime;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			transform.position = hit.point + offset * Vector3.up;
		}

		
		headLook.target = transform.position;
	}
}
