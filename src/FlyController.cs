/*
 * Each frame this reads a Leap Motion frame, steers a bird character toward the Hand transform
 * and, while exactly one hand is tracked, watches for a beckon gesture and a fast push. A beckon
 * with the palm facing down calls the butterfly to a left hand or lifts the bird onto a right
 * hand. A push along negative z sends them off: the bird flies and the butterfly returns to its
 * flower. Two state enums carry this progress between frames, and the beckon count, direction and
 * last time carry gesture progress. Start must run first to cache the starting transforms and the
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Leap;

public class FlyController : MonoBehaviour {
    public PigeonCharacterScript2 pigeonCharacter;
    /// <summary>
    /// Cycle is flower to airtohand (follows the left palm) to airfromhand (flies back) to flower
    /// again.
    /// </summary>
    private enum ButterflyStatus {
        flower,
        airtohand,
        airfromhand
    };
    /// <summary>
    /// Only ground, hand and airfromhand are ever assigned; the bird goes from ground to the right
    /// palm and then flies.
    /// </summary>
    private enum BirdStatus {
        ground,
        hand,
        airtohand,
        airfromhand
    };
    private enum BirdTurn {
        left,
        right,
        stable
    }
    /// <summary>
    /// Current steering direction; flipped in Update whenever the angle to Hand stops shrinking.
    /// </summary>
    private BirdTurn pigeonTurn = BirdTurn.stable;

    private Controller controller;
    private Frame frame;
    private long _currentTime;

    /// <summary>
    /// Upper bound on the palm's summed absolute velocity components for the hand to count as still
    /// enough to beckon.
    /// </summary>
    private float handStableThreshold = 200f;
    /// <summary>
    /// Minimum absolute fingertip y velocity for a finger to count as beckoning.
    /// </summary>
    private float handBeckonFingerelocity = 75f;
    /// <summary>
    /// Maximum gap, in Frame.Timestamp units, between beckoning frames for reversals to keep
    /// accumulating instead of restarting at 1.
    /// </summary>
    private long handBeckonTimeDuration = 200000;

    private Vector3 birdOriginPlace;
    private Vector3 butterflyPlace;
    private Quaternion butterflyrotation;
    private Quaternion butterflyrotationtarget;
    private Vector3 butterflyPlacetarget;
    private AudioSource pigeonaudio;
    private ButterflyStatus butterflystat;
    private BirdStatus pigeon;

    private float angle;
    private float angletmp;
    private float Vertical;
    private float Horizontal;
    /// <summary>
    /// Number of up/down fingertip reversals in the current beckon; above 2 the gesture fires.
    /// </summary>
    private long handBeckonChange = 0;
    private long handBeckonTime;
    /// <summary>
    /// Last fingertip direction seen, true for up; a reversal counts only when the opposite
    /// direction follows it.
    /// </summary>
    private bool handBeckonDirction = true;
    /// <summary>
    /// Palm speed that triggers a release along negative z; it also scales the butterfly's extra
    /// height.
    /// </summary>
    private float handLeaveThreshold = 400f;

    public Transform Hand;
    public Transform CenterEye;
    public Transform HMD;
    public Transform butterfly;
    public AudioClip pigeonfly;
    public GameObject dragon;
    // Use this for initialization
    void Start ()
    {
		pigeonCharacter = GetComponent<PigeonCharacterScript2>();
		pigeonaudio = GetComponent<AudioSource>();
		dragon.SetActive(false);
        controller = new Controller();
        birdOriginPlace = transform.position;
        butterflyPlace = butterfly.position;
        butterflyrotation = butterfly.rotation;
        // The butterfly turns to face 180 degrees of yaw while it flies to the hand.
        butterflyrotationtarget = Quaternion.Euler(0, 180, 0);
        butterflyPlacetarget = butterflyPlace;
    }
	
	// Update is called once per frame
	void Update () {
        frame = controller.Frame();
        _currentTime = frame.Timestamp;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        
        //calculate the angle
        angletmp = Vector2.Angle(Vector3toVector2(transform.right), Vector3toVector2(Hand.transform.position - transform.position));
        if (angletmp > 1f)//not stable
        {
            // An angle that did not shrink since last frame means the current turn is not closing
            // on the hand, so the direction flips; from stable the first guess is left.
            if (angletmp >= angle)//turning
            {
                switch (pigeonTurn)
                {
                    case BirdTurn.stable: pigeonTurn = BirdTurn.left; break;
                    case BirdTurn.left: pigeonTurn = BirdTurn.right; break;
                    case BirdTurn.right: pigeonTurn = BirdTurn.left; break;
                }
            }
        }
        else
        {
            pigeonTurn = BirdTurn.stable;
        }
        angle = angletmp;
        switch (pigeonTurn)
        {
            case BirdTurn.stable: Horizontal = 0; break;
            // Steering input scales with the angle: 90 degrees gives -0.5, 180 gives -1.
            case BirdTurn.left: Horizontal = -1 * (angle / 180); break;
            case BirdTurn.right: Horizontal = angle / 180; break;
        }
        // The bird is steered only after it has been released from the hand.
        if (pigeon == BirdStatus.airfromhand)
        {
            pigeonCharacter.Move(0.3f, Horizontal);
        }
        if (frame.Hands.Count == 1)
        {
			//controlling with one hand only
			Hand hand = frame.Hands[0];
            FingerList fingers = hand.Fingers;
            int curledFingers = 0;
            FingerList thumbList = fingers.FingerType(Finger.FingerType.TYPE_THUMB);
            Finger thumb = new Finger();
            if (thumbList.Count == 1)
            {
                thumb = thumbList[0];
                if (!thumb.IsExtended)
                {
                    curledFingers = curledFingers + 1;
                }
            }

            FingerList indexList = fingers.FingerType(Finger.FingerType.TYPE_INDEX);
            Finger index = new Finger();
            if (indexList.Count == 1)
            {
                index = indexList[0];
                if (!index.IsExtended)
                {
                    curledFingers = curledFingers + 1;
                }
            }

            FingerList middleList = fingers.FingerType(Finger.FingerType.TYPE_MIDDLE);
            Finger middle = new Finger();
            if (middleList.Count == 1)
            {
                middle = middleList[0];
                if (!middle.IsExtended)
                {
                    curledFingers = curledFingers + 1;
                }
            }

            FingerList ringList = fingers.FingerType(Finger.FingerType.TYPE_RING);
            Finger ring = new Finger();
            if (ringList.Count == 1)
            {
                ring = ringList[0];
                if (!ring.IsExtended)
                {
                    curledFingers = curledFingers + 1;
                }
            }

            FingerList pinkyList = fingers.FingerType(Finger.FingerType.TYPE_PINKY);
            Finger pinky = new Finger();
            if (pinkyList.Count == 1)
            {
                pinky = pinkyList[0];
                if (!pinky.IsExtended)
                {
                    curledFingers = curledFingers + 1;
                }
            }
            // Stillness test uses the sum of absolute velocity components; for palm velocity (100,
            // 50, -30) the sum is 180, under 200, so beckon detection runs.
            if (Mathf.Sqrt(hand.PalmVelocity.x * hand.PalmVelocity.x) + Mathf.Sqrt(hand.PalmVelocity.y * hand.PalmVelocity.y) + Mathf.Sqrt(hand.PalmVelocity.z * hand.PalmVelocity.z) < handStableThreshold)
            {
				//detect the beckon gesture
				//small moves with the four fingers
				int beckoningFingers = 0;
				// A finger counts when its tip moves fast vertically and at more than twice the
				// palm's vertical speed; tip y 120 with palm y 40 gives 60 > 40, so it counts.
				if (Mathf.Abs(index.TipVelocity.y) > handBeckonFingerelocity && Mathf.Abs(index.TipVelocity.y) / 2.0 > Mathf.Abs(hand.PalmVelocity.y))
				{
					beckoningFingers ++;
				}
				
				if (Mathf.Abs(middle.TipVelocity.y) > handBeckonFingerelocity && Mathf.Abs(middle.TipVelocity.y) / 2.0 > Mathf.Abs(hand.PalmVelocity.y))
				{
					beckoningFingers ++;
				}
				
				if (Mathf.Abs(ring.TipVelocity.y) > handBeckonFingerelocity && Mathf.Abs(ring.TipVelocity.y) / 2.0 > Mathf.Abs(hand.PalmVelocity.y))
				{
					beckoningFingers ++;
				}
				
				if (Mathf.Abs(pinky.TipVelocity.y) > handBeckonFingerelocity && Mathf.Abs(pinky.TipVelocity.y) / 2.0 > Mathf.Abs(hand.PalmVelocity.y))
				{
					beckoningFingers ++;
				}
				
				// At least three of the four non-thumb fingers must agree; then a reversal is
				// counted only if all four tips move opposite to the last recorded direction.
				if (beckoningFingers >= 3)
				{
					//detect the move direction of the fingers
					if (index.TipVelocity.y > 0 && middle.TipVelocity.y > 0 && ring.TipVelocity.y > 0 && pinky.TipVelocity.y > 0 && handBeckonDirction == false)
					{
						if (_currentTime - handBeckonTime < handBeckonTimeDuration)
						{
							handBeckonChange ++;
						}
						else
						{
							handBeckonChange = 1;
						}
						handBeckonDirction = true;
					}
					
					if (index.TipVelocity.y < 0 && middle.TipVelocity.y < 0 && ring.TipVelocity.y < 0 && pinky.TipVelocity.y < 0 && handBeckonDirction == true)
					{
						if (_currentTime - handBeckonTime < handBeckonTimeDuration)
						{
							handBeckonChange ++;
						}
						else
						{
							handBeckonChange = 1;
						}
						handBeckonDirction = false;
					}
					
					// The time is refreshed on every beckoning frame, so the reversal window is
					// measured from the last such frame, not from the first reversal.
					handBeckonTime = _currentTime;
				}

                // Three reversals, such as up, down, up, fire the gesture; the count is cleared
                // whether or not it changes any state.
                if (handBeckonChange > 2)
                {
                    Debug.Log("Hand beckon");

                    handBeckonChange = 0;
                    // Acts only when the palm normal points mostly downward; the hand's side then
                    // picks the butterfly or the bird.
                    if (hand.PalmNormal.y < -0.3)
                    {
                        if (hand.IsLeft)//starts controling the butterfly
                        {
                            if (butterflystat == ButterflyStatus.flower)
                            {
                                butterflystat = ButterflyStatus.airtohand;
                            }
                        }
                        else //starts controling the bird
                        {
                            if (pigeon == BirdStatus.ground)
                            {
                                pigeon = BirdStatus.hand;
                            }
                        }
                    }
                }
            }

            if (butterflystat == ButterflyStatus.airtohand)
            {
                butterfly.rotation = Quaternion.RotateTowards(butterfly.rotation, butterflyrotationtarget, 40.0f * Time.deltaTime);
                Vector3 tmpButterflyRelativePlace = new Vector3(0f, 0.1f, 0f);
                // Target height above the palm is 0.1 plus 0.1 times grab strength plus 0.2 times
                // vertical palm speed over 400; grab 0.5 and speed 200 give 0.25.
                tmpButterflyRelativePlace = tmpButterflyRelativePlace + new Vector3(0f, 0.1f, 0f) * hand.GrabStrength;//control the height ofhe butterfly with the strength the hands grab
                tmpButterflyRelativePlace = tmpButterflyRelativePlace + new Vector3(0f, 0.2f, 0f) * (Mathf.Abs(hand.PalmVelocity.y) / handLeaveThreshold);//control the height of the bild with the move speed the hand moves on y axis
                butterflyPlacetarget = Hand.transform.TransformPoint(hand.PalmPosition.ToUnityScaled()) + tmpButterflyRelativePlace;
                // Moves at most 2 units per second, so the butterfly closes in over several frames
                // rather than snapping to the palm.
                butterfly.position = Vector3.MoveTowards(butterfly.position, butterflyPlacetarget, 2f * Time.deltaTime);
            }

            if (pigeon == BirdStatus.hand)
            {
                // The bird is placed directly on the palm each frame, 0.01 above it, with no
                // smoothing.
                transform.position = Hand.transform.TransformPoint(hand.PalmPosition.ToUnityScaled()) + (new Vector3(0, 0.01f, 0));
            }

            // A palm speed beyond 400 toward negative z releases whichever creature the hand
            // holds.
            if (hand.PalmVelocity.z < -handLeaveThreshold)
            {
                if (hand.IsLeft)
                {
                    if (butterflystat == ButterflyStatus.airtohand)
                    {
                        butterflystat = ButterflyStatus.airfromhand;
                    }
                }
                else
                {
                    if (pigeon == BirdStatus.hand)
                    {
                        pigeon = BirdStatus.airfromhand;
                        pigeonCharacter.Soar();
                        pigeonaudio.clip = pigeonfly;
                        pigeonaudio.Play();
						dragon.SetActive(true);
                    }
                }
            }

            // The return flight advances only on frames where exactly one hand is tracked, since
            // it sits inside that check.
            if (butterflystat == ButterflyStatus.airfromhand)
            {
                butterfly.rotation = Quaternion.RotateTowards(butterfly.rotation, butterflyrotation, 35.0f * Time.deltaTime);
                // Once back it is on its flower again and can be beckoned again.
                butterfly.position = Vector3.MoveTowards(butterfly.position, butterflyPlace, 1.0f * Time.deltaTime);
                // Arrival within 0.1 units puts the butterfly back on its flower so it can be
                // beckoned again.
                if (closeEnough(butterfly.position, butterflyPlace))
                {
                    butterflystat = ButterflyStatus.flower;
                }
            }
        }
    }

    /// <summary>
    /// Keeps x and z and drops y, so the angle in Update is measured in the horizontal plane.
    /// </summary>
    Vector2 Vector3toVector2(Vector3 vector3)
    {
        return new Vector2(vector3.x, vector3.z);
    }

    /// <summary>
    /// Euclidean distance between the points, compared against a fixed radius of 0.1.
    /// </summary>
    bool closeEnough(Vector3 firstPoint, Vector3 secondPoint)
    {
        float distance = Mathf.Sqrt((firstPoint.x - secondPoint.x) * (firstPoint.x - secondPoint.x) + (firstPoint.y - secondPoint.y) * (firstPoint.y - secondPoint.y) + (firstPoint.z - secondPoint.z) * (firstPoint.z - secondPoint.z));
        if (distance < 0.1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
