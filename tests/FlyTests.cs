/*
 * Plays the fly scene, whose pigeon and butterfly answer right and left hands. Each test beckons
 * with Beckon's four frames, then pushes, grabs or holds still, and checks Host.State or the
 * transforms directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlyTests
{
	// Four frames whose fingertips go up and down in turn: three flips, whichever way the last
	// beckon ended.
	static string[] Beckon (string hand, string palmNormal) => new[] { 100, -100, 100, -100 }.Select (tip => hand + " palm=0,200,0 normal=" + palmNormal + " tips=0," + tip + ",0").ToArray ();

	[Fact]
	public void RightBeckonPalmDown_BringsThePigeonOntoThePalm ()
	{
		Play.Scene ("fly", Beckon ("right", "0,-1,0"));
		Assert.Contains ("bird 0.00,1.21,0.20", Host.State ());
		// Moving the palm 100 mm along x moves the bird 0.10 along x.
		Play.Lines ("right palm=100,200,0");
		Assert.Contains ("bird 0.10,1.21,0.20", Host.State ());
	}

	[Fact]
	public void BeckonPalmUp_CallsNoCreature ()
	{
		Assert.Contains ("Hand beckon", Play.Scene ("fly", Beckon ("right", "0,1,0")));
		Assert.Contains ("bird 0.50,0.00,1.00", Host.State ());
	}

	[Fact]
	public void RightPush_SendsThePigeonOff_Turning ()
	{
		Play.Scene ("fly", Beckon ("right", "0,-1,0").Append ("right palm=100,200,0 velocity=0,0,-600").ToArray ());
		Assert.True (Host.bird.GetComponent<PigeonCharacterScript2> ().soaring);
		Assert.EndsWith ("dragon on sound pigeonfly", Host.State ());
		Play.Lines ("x30");
		// After 30 frames the bird's forward is no longer along +z, so it has turned.
		Assert.True (Vector3.Dot (Vector3.forward, Host.bird.forward) < 0.99f);
	}

	[Fact] // higher with grab strength
	public void LeftBeckonPalmDown_BringsTheButterflyAboveThePalm ()
	{
		Play.Scene ("fly", Beckon ("left", "0,-1,0").Append ("x60 left palm=0,200,0").ToArray ());
		Assert.Contains ("butterfly 0.00,1.30,0.20", Host.State ());
		Assert.True (Quaternion.Angle (Quaternion.identity, Host.butterfly.rotation) > 40f);
		Play.Lines ("x30 left palm=0,200,0 grab=1");
		// With grab at 1 the butterfly sits 0.1 higher than with no grab.
		Assert.Contains ("butterfly 0.00,1.40,0.20", Host.State ());
	}

	[Fact]
	public void LeftPush_SendsTheButterflyHome_WhereItCanBeBeckonedAgain ()
	{
		Play.Scene ("fly", Beckon ("left", "0,-1,0").Concat (new[] { "x20 left palm=0,200,0", "left palm=0,200,0 velocity=0,0,-600", "x90 left palm=0,200,0" }).ToArray ());
		Vector3 home = Host.butterfly.position;
		Assert.True ((home - new Vector3 (-0.5f, 0.5f, 1f)).magnitude < 0.1f);
		Assert.True (Quaternion.Angle (Quaternion.identity, Host.butterfly.rotation) < 0.1f);
		Play.Lines (Beckon ("left", "0,-1,0").Append ("x10 left palm=0,200,0").ToArray ());
		Assert.True ((Host.butterfly.position - home).magnitude > 0.2f);
	}
}
