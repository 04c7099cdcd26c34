/*
 * Checks the head-look example by loading the headlook scene through Play, feeding it mouse, key
 * and repeat lines, then reading the state Host prints and the rotations of the cursor, head,
 * spine and arm. Turn and Yaw turn those transforms into degrees for the assertions.
 */
using UnityEngine;
using Xunit;

public class HeadLookTests
{
	/// <summary>
	/// The angle in degrees from identity, whatever the axis, so 0 means unturned.
	/// </summary>
	static float Turn (Quaternion rotation) => Quaternion.Angle (Quaternion.identity, rotation);

	[Fact]
	public void Cursor_SitsAboveTheGroundUnderTheMouse_AsTheHeadsTarget ()
	{
		Play.Scene ("headlook", "mouse=320,0");
		Assert.Contains ("cursor 0.00,1.50,-1.23", Host.State ());
		Assert.Equal (Host.cursor.position, Host.cursor.GetComponent<CursorHit> ().headLook.target);
	}

	[Fact]
	public void Arrows_RaiseAndLowerTheCursor_AndAMissKeepsItsPlace ()
	{
		Play.Scene ("headlook", "mouse=320,0", "x60 key=UpArrow");
		Assert.Contains ("cursor 0.00,2.50,-1.23", Host.State ());
		// After the down arrow the height drops from 2.50 to 2.00, and moving the mouse to 320,479
		// leaves x and z at 0.00 and -1.23.
		Play.Lines ("x30 key=DownArrow", "mouse=320,479");
		Assert.Contains ("cursor 0.00,2.00,-1.23", Host.State ());
	}

	[Fact]
	public void HeadAndSpine_TurnSmoothlyTowardTheCursor_TheSpineLessAndPastItsThresholdOnly ()
	{
		Play.Scene ("headlook", "x120 mouse=325,100");
		Assert.True (Turn (Host.head.rotation) > 2f);
		Assert.Equal (0f, Yaw (Host.spine.forward), 0.5f);
		Play.Lines ("mouse=600,100");
		float firstTurn = Turn (Host.head.rotation);
		Play.Lines ("x120");
		Assert.True (Host.head.forward.x > 0.5f);
		// Under a quarter of the later turn, so the head got only part way after the first mouse
		// move.
		Assert.True (firstTurn < Turn (Host.head.rotation) / 4f);
		Assert.InRange (Turn (Host.spine.rotation), 1f, Turn (Host.head.rotation) / 2f);
		// The arm, a non-affected joint with effect 1, keeps its rotation.
		Assert.True (Turn (Host.cursor.GetComponent<CursorHit> ().headLook.nonAffectedJoints [0].joint.rotation) < 0.5f);
	}

	[Fact]
	public void TargetBehind_StopsEachSegmentAtItsMaxBendingAngle ()
	{
		// Lowered to the spine's height, so that the spine bends about the vertical alone.
		Play.Scene ("headlook", "x30 mouse=400,0 key=DownArrow", "x300");
		Assert.Equal (30f, Yaw (Host.spine.forward), 0.5f);
		// The head's heading is the spine's 30 plus 80 of its own.
		Assert.Equal (30f + 80f, Yaw (Host.head.forward), 0.5f);
	}

	/// <summary>
	/// Heading from +z toward +x, so a forward of (1, 0, 1) gives 45.
	/// </summary>
	static float Yaw (Vector3 forward) => Mathf.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg;
}
