/*
 * Drives a dog's Animation component from Leap Motion hand gestures and a gaze ray. Update reads
 * one Leap frame, queues an idle clip for the current state, casts a ray from Eye, then checks a
 * single tracked hand for a pointing pose, a forward jab, a beckon, a side wave and an upward tap;
 * two hands play a two-paw attack. The detectors compare the frame timestamp with stored times,
 * either to suppress repeat triggers or to count direction reversals inside a time window. Only
 * repeated beckons change dogstatus, stepping it between stand, rest and sleep.
 */
using UnityEngine;
using Leap;

public class Dog : MonoBehaviour
{

	// Dog animation & status control	
	public Animation doganimation;

	private enum DogStatus
	{
		walk,
		run,
		jump,
		stand,
		rest,
		sit,
		sleep,
		happy

	}

	/// <summary>
	/// Starts at stand; the code here only ever assigns stand, rest or sleep.
	/// </summary>
	private DogStatus dogstatus = DogStatus.stand;

	// Hand status control
	public Transform HMD;
	public Transform Eye;

	private Controller controller;
	private Frame frame;

	private float handStableThreshold = 150.0f;
	private float handBeckonFingerelocity = 70.0f;
	/// <summary>
	/// Time windows and durations are in Leap frame timestamp units (microseconds), so 200000 is
	/// 0.2 s and 500000 is 0.5 s.
	/// </summary>
	private long handBeckonTimeDuration = 200000;
	private bool handBeckonDirction = true;
	private float palmVectorSpeed = 400f;
	private bool palmVectorDirction = true;
	private long palmWaveTimeDuration = 200000;
	private float handTapThreshold = 150.0f;
	private float handTapDuration = 500000f;
	private float handJumpThreshold = 500.0f;
	private float handJumpDuration = 200000f;

	private long _currentTime;
	private InteractionBox box;
	private bool eyecontact = false;

	private long handBeckonChange;
	private long handBeckonTime;
	private long palmVectorChange;
	private long palmWaveTime;
	private float handTapTime;
	private float handJumpTime;

	// Interaction Distance
	private float ComfortDistance = 1.0f;

	// Use this for initialization
	void Start ()
	{
		//Initialize Leap Motion
		controller = new Controller ();

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit ();

		}

		frame = controller.Frame ();
		box = frame.InteractionBox;
		_currentTime = frame.Timestamp;

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();

		}

		// Queues the resting clip for the current state behind whatever is playing, so a gesture
		// clip played with Play runs first and then the state's loop resumes.
		switch (dogstatus) {
		case DogStatus.stand:
			doganimation.PlayQueued ("Hapy Standing");
			break;
		case DogStatus.rest:
			doganimation.PlayQueued ("Winded");
			break;
		case DogStatus.sleep:
			doganimation.PlayQueued ("Sleeping");
			break;
		default:
			doganimation.PlayQueued ("Idle");
			break;
		}
		

		RaycastHit projectionHit;
		// eyecontact becomes true only when the ray hits a collider tagged DogHead; a hit on
		// anything else leaves it unchanged.
		if (Physics.Raycast (Eye.transform.position, Eye.transform.forward, out projectionHit)) {
			if (projectionHit.collider.tag == "DogHead") {
				eyecontact = true;
			}

		} else {
			eyecontact = false;
			if (frame.Hands.Count == 0) {
				doganimation.Play ("Hit Back");
			}
		}

		if (frame.Hands.Count == 1) {
			Hand hand = frame.Hands [0];
			FingerList list = hand.Fingers;
			int curledfingers = 0;
				
			FingerList temp = list.FingerType (Finger.FingerType.TYPE_THUMB);
			Finger thumbfinger = new Finger ();
			if (temp.Count == 1) {
				thumbfinger = temp [0];
				if (!thumbfinger.IsExtended)
					curledfingers++;
			}
			temp = list.FingerType (Finger.FingerType.TYPE_INDEX);
			Finger indexfinger = new Finger ();
			if (temp.Count == 1) {
				indexfinger = temp [0];
				if (!indexfinger.IsExtended)
					curledfingers++;
			}
			temp = list.FingerType (Finger.FingerType.TYPE_MIDDLE);
			Finger middlefinger = new Finger ();
			if (temp.Count == 1) {
				middlefinger = temp [0];
				if (!middlefinger.IsExtended)
					curledfingers++;
			}
			temp = list.FingerType (Finger.FingerType.TYPE_RING);
			Finger ringfinger = new Finger ();
			if (temp.Count == 1) {
				ringfinger = temp [0];
				if (!ringfinger.IsExtended)
					curledfingers++;
			}
			temp = list.FingerType (Finger.FingerType.TYPE_PINKY);
			Finger pinkyfinger = new Finger ();
			if (temp.Count == 1) {
				pinkyfinger = temp [0];
				if (!pinkyfinger.IsExtended)
					curledfingers++;
			}
			// A pointing pose, with at least three curled fingers and the index extended, queues
			// the sitting clip.
			if (curledfingers >= 3 && indexfinger.IsExtended) {
				doganimation.PlayQueued ("Hapy Seating");
			}

			// A palm moving faster than 500 along negative z counts as a jab; handJumpTime updates
			// on every fast frame, so a continuous jab plays Jumping only once and needs a 0.2 s
			// pause before it plays again.
			if (Mathf.Abs (hand.PalmVelocity [2]) > handJumpThreshold && hand.PalmVelocity.z < 0f) {
				if (_currentTime - handJumpTime > handJumpDuration) {
					doganimation.Play ("Jumping");
				}
				handJumpTime = _currentTime;
			}

			// Each Sqrt(v*v) is just |v|, so this is the sum of absolute components; for example
			// (100, 30, 10) gives 140 and counts as a still palm.
			if (Mathf.Sqrt (hand.PalmVelocity [0] * hand.PalmVelocity [0]) + Mathf.Sqrt (hand.PalmVelocity [1] * hand.PalmVelocity [1]) + Mathf.Sqrt (hand.PalmVelocity [2] * hand.PalmVelocity [2]) < handStableThreshold) {
				
				int fingerbeckoncount = 0;

				// The palm must face roughly along z, and at least three fingertips must move
				// faster than 70 in z and more than twice as fast as the palm, so the fingers
				// flick while the hand stays put.
				if (Mathf.Abs (hand.PalmNormal [2]) > 0.3) {
					if (Mathf.Abs (indexfinger.TipVelocity [2]) > handBeckonFingerelocity && Mathf.Abs (indexfinger.TipVelocity [2]) / 2 > Mathf.Abs (hand.PalmVelocity [2])) {
						fingerbeckoncount++;
					}
					if (Mathf.Abs (middlefinger.TipVelocity [2]) > handBeckonFingerelocity && Mathf.Abs (middlefinger.TipVelocity [2]) / 2 > Mathf.Abs (hand.PalmVelocity [2])) {
						fingerbeckoncount++;
					}
					if (Mathf.Abs (ringfinger.TipVelocity [2]) > handBeckonFingerelocity && Mathf.Abs (ringfinger.TipVelocity [2]) / 2 > Mathf.Abs (hand.PalmVelocity [2])) {
						fingerbeckoncount++;
					}
					if (Mathf.Abs (pinkyfinger.TipVelocity [2]) > handBeckonFingerelocity && Mathf.Abs (pinkyfinger.TipVelocity [2]) / 2 > Mathf.Abs (hand.PalmVelocity [2])) {
						fingerbeckoncount++;
					}
					if (fingerbeckoncount >= 3) {
						if (indexfinger.TipVelocity [2] > 0 && middlefinger.TipVelocity [2] > 0 && ringfinger.TipVelocity [2] > 0 && pinkyfinger.TipVelocity [2] > 0 && handBeckonDirction == false) {
							// Each reversal of all four tips' z direction adds one if it comes
							// within 0.2 s of the last qualifying frame, and otherwise restarts
							// the count at 1.
							if (_currentTime - handBeckonTime < handBeckonTimeDuration) {
								handBeckonChange++;
							} else {
								handBeckonChange = 1;
							}
							handBeckonDirction = true;
						}
						if (indexfinger.TipVelocity [2] < 0 && middlefinger.TipVelocity [2] < 0 && ringfinger.TipVelocity [2] < 0 && pinkyfinger.TipVelocity [2] < 0 && handBeckonDirction == true) {
							if (_currentTime - handBeckonTime < handBeckonTimeDuration) {
								handBeckonChange++;
							} else {
								handBeckonChange = 1;
							}
							handBeckonDirction = false;
						}
						handBeckonTime = _currentTime;
					}
					// A third quick reversal fires the beckon and clears the count. The sign of
					// the palm normal's z then picks the direction: negative steps sleep to rest
					// to stand, positive steps stand to rest to sleep.
					if (handBeckonChange > 2) {
						handBeckonChange = 0;
						if (hand.PalmNormal [2] < 0f) {
							Debug.Log ("Up");
							switch (dogstatus) {
							case DogStatus.stand:
								break;
							case DogStatus.rest:
								dogstatus = DogStatus.stand;
								doganimation.Play ("Stand Up");
								break;
							case DogStatus.sleep:
								dogstatus = DogStatus.rest;
								doganimation.Play ("Wake Up");
								break;
							default:
								break;
							}

						}
						if (hand.PalmNormal [2] > 0f) {
							Debug.Log ("Down");
							switch (dogstatus) {
							case DogStatus.stand:
								dogstatus = DogStatus.rest;
								break;
							case DogStatus.rest:
								dogstatus = DogStatus.sleep;
								doganimation.Play ("Go To Sleep");
								break;
							case DogStatus.sleep:
								break;
							default:
								break;
							}

						}

					}

				}
			}

			// With the palm facing up, fast x motion counts side-to-side reversals the same way as
			// the beckon, and the count clears after exceeding four.
			if (hand.PalmNormal [1] > 0.7) {
				Vector velocity = hand.PalmVelocity;
				float x = velocity [0];
				if (Mathf.Abs (x) > palmVectorSpeed) {
					if (x > 0f && palmVectorDirction == false) {
						if (_currentTime - palmWaveTime < palmWaveTimeDuration) {
							palmVectorChange++;
						} else {
							palmVectorChange = 1;
						}
						palmVectorDirction = true;
					}
					if (x < 0f && palmVectorDirction == true) {
						if (_currentTime - palmWaveTime < palmWaveTimeDuration) {
							palmVectorChange++;
						} else {
							palmVectorChange = 1;
						}
						palmVectorDirction = false;
					}
					palmWaveTime = _currentTime;
					if (palmVectorChange > 4) {
						palmVectorChange = 0;
					}
				}
			}

			// A tap needs upward palm speed above 150, with the y speed more than five times the x
			// and z speeds, and at least 0.5 s since the last tap; the hand's side picks the hit
			// clip.
			if (hand.PalmVelocity.y > handTapThreshold && Mathf.Abs (hand.PalmVelocity.y) / 5 > Mathf.Abs (hand.PalmVelocity.x) && Mathf.Abs (hand.PalmVelocity.y) / 5 > Mathf.Abs (hand.PalmVelocity.z) && _currentTime - handTapTime > handTapDuration) {
				Debug.Log ("Tap");
				if (hand.IsLeft) {
					doganimation.Play ("Hit Left");
				} else {
					doganimation.Play ("Hit Right");
				}
					
				handTapTime = _currentTime;
			}
				
		}
		// Two tracked hands skip the single-hand checks and play the two-paw attack.
		if (frame.Hands.Count == 2) {
			doganimation.Play ("Attack Two Paw");
		}
	}

	bool closeEnough(Vector3 firstPoint, Vector3 secondPoint)
	{
		// Uses strict Euclidean distance, so points (0,0,0) and (0.6,0.8,0) are exactly 1.0 apart
		// and return false.
		if (Mathf.Sqrt ((firstPoint.x - secondPoint.x) * (firstPoint.x - secondPoint.x) + (firstPoint.y - secondPoint.y) * (firstPoint.y - secondPoint.y) + (firstPoint.z - secondPoint.z) * (firstPoint.z - secondPoint.z)) < ComfortDistance) {
			return true;
		}
		return false;
	}
}
