/*
 * Drives the dog scene with input lines through Play.Scene and Play.Lines, then checks the text
 * they return or the clips that Host.doganimation last recorded. Each test builds its gesture from
 * plain input words, mostly right-hand fingertip flips or palm velocities. Timing tests count
 * empty "xN" frames at about 1/60 s each.
 */
using System.Linq;
using Xunit;

public class DogTests
{
	// One-hand frames whose fingertips flip z direction, from -z, with the palm normal's z given.
	static string[] Flips (int normalZ, int count) => Enumerable.Range (0, count).Select (i => "right normal=0,0," + normalZ + " tips=0,0," + (i % 2 == 0 ? -100 : 100)).ToArray ();

	[Fact]
	public void BeckonDown_RestsThenSleeps_QueuingEachStatusLoop ()
	{
		// The trailing "x1" plays one frame with no hand after the flips.
		string output = Play.Scene ("dog", Flips (1, 6).Append ("x1").ToArray ());
		Assert.Matches ("(?s)^1: playing none queued Hapy Standing\nDown\n.*queued Winded\nDown\n.*playing Go To Sleep.*queued Sleeping", output);
	}

	[Fact]
	public void BeckonUp_WakesThenStands ()
	{
		string output = Play.Scene ("dog", Flips (1, 6).Concat (Flips (-1, 6)).Append ("x1").ToArray ());
		Assert.Matches ("(?s)\nUp\n.*playing Wake Up queued Sleeping\n.*queued Winded\nUp\n.*playing Stand Up .*queued Hapy Standing", output);
	}

	[Fact]
	public void BeckonFlips_MoreThanAFifthOfASecondApart_RestartTheCount ()
	{
		string[] flips = Flips (1, 4);
		// The twelve empty frames put thirteen frames, about 0.217 s, between the first flip and
		// the second.
		Assert.DoesNotContain ("Down", Play.Scene ("dog", flips [0], "x12", flips [1], flips [2]));
		Assert.Contains ("Down", Play.Lines (flips [3]));
	}

	[Fact]
	public void Beckon_NeedsOnlyThreeFastFingertips ()
	{
		Host.Load ("dog");
		foreach (string line in Flips (1, 3)) {
			Leap.Frame frame = Host.Read (line.Split (' '));
			Leap.Finger pinky = frame.Hands [0].Fingers [4];
			// Only the pinky's tip speed is halved, to 50, while the other four fingertips stay at
			// 100.
			pinky.TipVelocity = new Leap.Vector (0f, 0f, pinky.TipVelocity.z / 2f);
			Host.Run (frame);
		}
		Play.Lines ("x1");
		Assert.Equal ("Winded", Host.doganimation.queued);
	}

	[Fact] // once in a sustained push and again only after 0.2 s without one
	public void FastPush_Jumps_OncePerPush ()
	{
		Play.Scene ("dog", "x13", "right velocity=0,0,-600");
		Assert.Equal ("Jumping", Host.doganimation.playing);
		// Clearing the record means the next check sees only a play that happens after this point.
		Host.doganimation.playing = null;
		Play.Lines ("x5 right velocity=0,0,-600");
		Assert.Null (Host.doganimation.playing);
		// Twelve frames with no hand, about 0.2 s, come before the push is tried again.
		Play.Lines ("x12", "right velocity=0,0,-600");
		Assert.Equal ("Jumping", Host.doganimation.playing);
	}

	[Fact] // at most once in 0.5 s
	public void UpwardTap_HitsOnTheHandsSide_AtMostOnceInHalfASecond ()
	{
		Assert.Contains ("Tap", Play.Scene ("dog", "x31", "right velocity=0,300,0"));
		Assert.Equal ("Hit Right", Host.doganimation.playing);
		Assert.DoesNotContain ("Tap", Play.Lines ("x20", "left velocity=0,300,0"));
		Assert.Equal ("Hit Right", Host.doganimation.playing);
		Play.Lines ("x10", "left velocity=0,300,0");
		Assert.Equal ("Hit Left", Host.doganimation.playing);
	}

	[Fact]
	public void PointingWithThreeFingersCurled_Sits ()
	{
		Play.Scene ("dog", "right extended=11100");
		Assert.Equal ("Hapy Standing", Host.doganimation.queued);
		Play.Lines ("right extended=11000");
		Assert.Equal ("Hapy Seating", Host.doganimation.queued);
	}

	[Fact]
	public void TwoHands_AttackWithTwoPaws ()
	{
		Play.Scene ("dog", "left right");
		Assert.Equal ("Attack Two Paw", Host.doganimation.playing);
	}

	[Fact]
	public void EyeMissingEverything_WithNoHand_HitsBack ()
	{
		Play.Scene ("dog", "x1", "eye=0.5,0.5,0 right");
		Assert.Null (Host.doganimation.playing);
		Play.Lines ("x1");
		Assert.Equal ("Hit Back", Host.doganimation.playing);
	}

	[Theory]
	[InlineData ("dog")]
	[InlineData ("fly")]
	public void Escape_Quits (string scene)
	{
		// Escape is pressed on the second frame. The output must end with "quit", so the final
		// "x1" is never played.
		Assert.EndsWith ("quit\n", Play.Scene (scene, "x1", "key=Escape", "x1"));
	}
}
