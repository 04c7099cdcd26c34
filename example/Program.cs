// The example host does the engine's part for the project's scripts: it builds a scene from the
// real classes, calls Start once, then plays input lines as frames, calling Update and then
// LateUpdate on every active object, and prints what the scene shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Leap;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// The name passed to Load. State picks its output by it, and any name other than dog or fly
	/// gets the headlook output.
	/// </summary>
	public static string scene;
	/// <summary>
	/// Load sets only the fields of the scene it builds, so the others keep whatever an earlier
	/// Load left in them.
	/// </summary>
	public static Transform eye, bird, butterfly, cursor, head, spine;
	public static GameObject dragon;
	public static Animation doganimation;
	public static AudioSource pigeonaudio;
	/// <summary>
	/// Counts the frames played since Load. Run uses it for the frame's timestamp and then for the
	/// printed prefix after increasing it, so the first frame prints as 1.
	/// </summary>
	static int frameNumber;
	/// <summary>
	/// The state after the last frame, or after Start. Run prints a line only when the new state
	/// differs from it.
	/// </summary>
	static string lastState;

	public static int Main (string[] args)
	{
		if (args.Length != 2 || !new[] { "dog", "fly", "headlook" }.Contains (args [0]) || !File.Exists (args [1])) {
			Console.WriteLine ("usage: dotnet run --project example -- dog|fly|headlook INPUT");
			return 1;
		}
		Load (args [0]);
		// Reading stops at the first line after which the program quit, and the lines after it are
		// never played.
		foreach (string line in File.ReadLines (args [1])) {
			if (!Step (line))
				break;
		}
		return 0;
	}

	// Starts the stand-ins' static state afresh, builds the named scene and calls Start once.
	public static void Load (string name)
	{
		scene = name;
		// Every static that the scripts read is reset, so that Load can be called again in one
		// process, as the tests do, without seeing the last scene's objects or keys.
		GameObject.all.Clear ();
		Input.held = new HashSet<KeyCode> ();
		Input.down = new HashSet<KeyCode> ();
		Input.mousePosition = Vector3.zero;
		Application.quit = false;
		Controller.latest = new Leap.Frame ();
		frameNumber = 0;
		if (name == "dog") {
			GameObject dogObject = new GameObject ();
			doganimation = dogObject.AddComponent<Animation> ();
			Dog dog = dogObject.AddComponent<Dog> ();
			eye = Place (0f, 0.5f, 0f).transform;
			dog.doganimation = doganimation;
			// One transform serves as both Eye and HMD, so an eye= word moves both.
			dog.Eye = eye;
			dog.HMD = eye;
			// A 0.4 m box tagged DogHead, 1.5 m ahead of the eye along z at the same height.
			GameObject dogHead = Place (0f, 0.5f, 1.5f);
			dogHead.tag = "DogHead";
			dogHead.AddComponent<Collider> ().size = new Vector3 (0.4f, 0.4f, 0.4f);
		} else if (name == "fly") {
			GameObject pigeon = Place (0.5f, 0f, 1f);
			bird = pigeon.transform;
			FlyController fly = pigeon.AddComponent<FlyController> ();
			pigeon.AddComponent<PigeonCharacterScript2> ();
			pigeonaudio = pigeon.AddComponent<AudioSource> ();
			fly.Hand = Place (0f, 1f, 0.2f).transform;
			butterfly = fly.butterfly = Place (-0.5f, 0.5f, 1f).transform;
			dragon = fly.dragon = new GameObject ();
			// Starts inactive: Send skips it, and State reports it as off until a script turns it
			// on.
			dragon.SetActive (false);
			fly.pigeonfly = new AudioClip { name = "pigeonfly" };
		} else {
			GameObject cameraObject = Place (0f, 1.6f, -4f);
			cameraObject.tag = "MainCamera";
			Camera camera = cameraObject.AddComponent<Camera> ();
			camera.fieldOfView = 60f;
			camera.pixelWidth = 640;
			camera.pixelHeight = 480;
			// A 20 m by 20 m ground box whose top face lies at y = 0: its centre is at -0.05 and
			// its half height is 0.05.
			Place (0f, -0.05f, 0f).AddComponent<Collider> ().size = new Vector3 (20f, 0.1f, 20f);
			GameObject cursorObject = new GameObject ();
			cursor = cursorObject.transform;
			CursorHit cursorHit = cursorObject.AddComponent<CursorHit> ();
			GameObject character = new GameObject ();
			HeadLookController headLook = cursorHit.headLook = character.AddComponent<HeadLookController> ();
			// Joint takes world positions, and the parent setter keeps them. Spine, neck and head
			// end at heights 1, 1.4 and 1.6 on the character's axis.
			spine = Joint (character.transform, 0f, 1f);
			Transform neck = Joint (spine, 0f, 1.4f);
			head = Joint (neck, 0f, 1.6f);
			// The first segment is the spine alone, with a chain length of 1. The second runs from
			// neck to head, a chain of 2, and keeps the class's default settings.
			headLook.segments = new[] {
				new BendingSegment { firstTransform = spine, lastTransform = spine, thresholdAngleDifference = 10f, bendingMultiplier = 0.3f, maxAngleDifference = 90f, maxBendingAngle = 30f },
				new BendingSegment { firstTransform = neck, lastTransform = head }
			};
			// This joint's parent is the spine. With effect 1, HeadLookController turns it all the
			// way back to the world rotation it had before the bend.
			headLook.nonAffectedJoints = new[] { new NonAffectedJoints { joint = Joint (spine, 0.3f, 1.3f), effect = 1f } };
		}
		// Start runs only after every field is wired. lastState is taken after Start, so printed
		// lines show only what frames change.
		Send ("Start");
		lastState = State ();
	}

	static GameObject Place (float x, float y, float z)
	{
		GameObject gameObject = new GameObject ();
		gameObject.transform.position = new Vector3 (x, y, z);
		return gameObject;
	}

	static Transform Joint (Transform parent, float x, float y)
	{
		Transform joint = Place (x, y, 0f).transform;
		joint.parent = parent;
		return joint;
	}

	static void Send (string methodName)
	{
		// Iterating over a snapshot means objects made during a call neither disturb this loop nor
		// get the message until the next Send.
		foreach (GameObject gameObject in GameObject.all.ToArray ()) {
			if (gameObject.activeSelf)
				gameObject.SendMessage (methodName);
		}
	}

	// Plays one input line: N frames for a leading xN, else one; false once the program quit.
	public static bool Step (string line)
	{
		// Text after '#' is ignored. A blank or comment-only line plays no frame and keeps going.
		string[] words = line.Split ('#') [0].Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		int times;
		// "x5 right velocity=0,0,-600" plays five frames with that hand. "x0" plays nothing, and a
		// bare "x1" plays one frame with no hands or keys.
		if (words [0].StartsWith ("x") && int.TryParse (words [0].Substring (1), out times))
			words = words.Skip (1).ToArray ();
		else
			times = 1;
		for (int i = 0; i < times; i++) {
			// Read runs for every repeat, so each frame gets fresh hands. A key on a repeated line
			// is down only in the first of those frames.
			if (!Run (Read (words)))
				return false;
		}
		return true;
	}

	// Sets the input that the words give and returns the device's frame with their hands.
	public static Leap.Frame Read (string[] words)
	{
		Leap.Frame frame = new Leap.Frame ();
		HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		Hand hand = null;
		foreach (string word in words) {
			// The name is the text before the first '='. The value is the rest with leading '='
			// removed, so a word with no '=' gives an empty value.
			string name = word.Split ('=') [0], value = word.Substring (name.Length).TrimStart ('=');
			switch (name) {
			case "key":
				keys.Add (Enum.Parse<KeyCode> (value));
				break;
			case "mouse":
				// The mouse and eye words set static state directly, so their values last into
				// later frames until changed. Only the dog scene sets eye.
				Input.mousePosition = Point (value);
				break;
			case "eye":
				eye.position = Point (value);
				break;
			case "left":
			case "right":
				hand = new Hand { IsLeft = name == "left" };
				// Every new hand has five extended fingers in enum order, thumb first, which is
				// the order that extended's digits follow.
				foreach (Finger.FingerType type in Enum.GetValues<Finger.FingerType> ())
					hand.Fingers.Add (new Finger { Type = type, IsExtended = true });
				frame.Hands.Add (hand);
				break;
			// Palm, velocity, normal, grab, extended and tips all apply to the hand named most
			// recently before them on the line.
			case "palm":
				hand.PalmPosition = LeapVector (value);
				break;
			case "velocity":
				hand.PalmVelocity = LeapVector (value);
				break;
			case "normal":
				hand.PalmNormal = LeapVector (value);
				break;
			case "grab":
				// Only the first number is used, so grab=1 gives 1.
				hand.GrabStrength = Point (value).x;
				break;
			case "extended":
				// Needs five digits, thumb first, with '1' for extended: "11100" leaves the ring
				// and pinky fingers curled.
				for (int i = 0; i < 5; i++)
					hand.Fingers [i].IsExtended = value [i] == '1';
				break;
			case "tips":
				// One velocity is given to all five fingertips.
				foreach (Finger finger in hand.Fingers)
					finger.TipVelocity = LeapVector (value);
				break;
			default:
				throw new FormatException ("unknown input: " + word);
			}
		}
		// Down holds the keys held now but not in the previous frame, so held must be replaced
		// only after this comparison.
		Input.down = new HashSet<KeyCode> (keys.Except (Input.held));
		Input.held = keys;
		return frame;
	}

	// Hands the frame to the device and plays it; false once the program quit.
	public static bool Run (Leap.Frame frame)
	{
		// 16667 µs is about 1/60 s, the same step as Time.deltaTime. The first frame is stamped 0.
		frame.Timestamp = frameNumber++ * 16667L;
		Controller.latest = frame;
		// Every object's Update runs before any LateUpdate, as in the engine.
		Send ("Update");
		Send ("LateUpdate");
		// Quit is checked after the whole frame, and no state line is printed for that frame.
		if (Application.quit) {
			Console.WriteLine ("quit");
			return false;
		}
		string state = State ();
		if (state != lastState)
			Console.WriteLine (frameNumber + ": " + state);
		lastState = state;
		return true;
	}

	public static string State ()
	{
		if (scene == "dog")
			return "playing " + (doganimation.playing ?? "none") + " queued " + (doganimation.queued ?? "none");
		if (scene == "fly")
			return "bird " + Format (bird.position) + " butterfly " + Format (butterfly.position) + " dragon " + (dragon.activeSelf ? "on" : "off") + " sound " + (pigeonaudio.isPlaying ? pigeonaudio.clip.name : "none");
		return "cursor " + Format (cursor.position) + " head " + Format (head.forward);
	}

	static Vector3 Point (string value)
	{
		float[] numbers = value.Split (',').Select (number => float.Parse (number, CultureInfo.InvariantCulture)).ToArray ();
		// Missing y and z are 0, so "1" gives (1, 0, 0).
		return new Vector3 (numbers [0], numbers.Length > 1 ? numbers [1] : 0f, numbers.Length > 2 ? numbers [2] : 0f);
	}

	static Vector LeapVector (string value)
	{
		Vector3 point = Point (value);
		// The numbers pass through unscaled, in the Leap units of the input.
		return new Vector (point.x, point.y, point.z);
	}

	/// <summary>
	/// Two decimals in the invariant culture, so the output reads like "0.00,1.21,0.20" whatever
	/// the machine's locale.
	/// </summary>
	static string Format (Vector3 v) => string.Format (CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2}", v.x, v.y, v.z);
}
