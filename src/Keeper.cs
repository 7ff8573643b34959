/*
 * Runs a goalkeeper's defend reaction. OnHandStopDefending takes the midpoint of the two hand
 * targets relative to the keeper's centre, sends its direction to the animator as DefX and DefY,
 * and starts a defend unless the level recorded a goal. While defending, FixedUpdate advances a 0
 * to 1 progress over the defend duration and drives animator layer 1's weight through defendCurve.
 * Start must run before DoReset, because it fetches the hand target components.
 */
using UnityEngine;
using System;
using Unity.JalvoDor.Utils;
[ExecuteInEditMode]
public class Keeper : MonoBehaviour
{
	public Level level;
	public Animator playerAnimator;
	private Vector3 originalPlayerPosition;
	public PlayerIKController ikController;
	public Transform leftHandBone, rightHandBone,headBone;
	public Rigidbody ballRigidBody;

	private KeeperHandTarget lhTarget, rhTarget;

	internal bool isDefending = false;

	float defendDoneTime = 0;
	private bool onDefendDone = true;
	Vector3 defendBallPos = Vector3.zero;
	Vector3 defendBallDir = Vector3.up;
	Vector3 leftHandTargetPos = Vector3.zero;
	Vector3 rightHandTargetPos = Vector3.zero;
	public Vector3 defCentereAdjust = Vector3.zero;
	public KeeperHandTarget leftHandTarget,rightHandTarget;
	Vector3 leftHandTargetStartPosition;
	Vector3 rightHandTargetStartPosition;

	public Vector3 leftHandTargetAdjust = Vector3.zero;
	public Vector3 rightHandTargetAdjust = Vector3.zero;
	[Range(0, 1)]
	public float defendPos = 0;
	public float defendHandPos = 0;
	public float defendDurationAdd = 0;
	public float defendDistanceFrom = 0;
	[Range(0, 5)]
	public float defendDuration = 1f;
	public float defendDistanceTo = 1;
	public float defendStartTime = 0;
	public AnimationCurve defendCurve = AnimationCurve.Linear(0, 0, 1, 1);
	float cddAdd = 0;
	public bool canDefend = true;
	internal Vector3 defDir = Vector3.up;

	public void OnHandStopDefending()
	{
		defendBallPos = (leftHandTarget.transform.position + rightHandTarget.transform.position) / 2;
		// Setting z to the keeper's own z keeps the defend direction in the x-y plane.
		defendBallPos.z = transform.position.z;
		defendBallDir = defendBallPos - (transform.position+defCentereAdjust);
		
		defDir = defendBallDir.normalized;
		
		// From here on defendBallPos is an offset from the keeper's centre, not a world position,
		// so the hand positions below are offsets too.
		defendBallPos -= (transform.position + defCentereAdjust);

       
		playerAnimator.SetFloat ("DefX", defDir.x);
		playerAnimator.SetFloat ("DefY", defDir.y);

		leftHandTargetPos = defendBallPos + leftHandTargetAdjust;
		rightHandTargetPos = defendBallPos + rightHandTargetAdjust;

		if (!level.wasGoal) {
			DoDefend ();
		}
	}

	public void DoDefend()
	{
		if (isDefending && canDefend)
			return;
		canDefend = false;
		Debug.Log ("Do Defend...");
		Debug.Log ("Ball Velocity: " + ballRigidBody.velocity.magnitude.ToString ("n2"));
		// Extra defend time comes from the ball speed, passed through Misc with limits 5 to 15
		// mapped onto 1 to 0, then scaled by defendDurationAdd.
		cddAdd = Misc.MapValue(Misc.LimitValue(ballRigidBody.velocity.magnitude,5,15),5,15,1,0) * defendDurationAdd;
		isDefending = true;
		onDefendDone = false;
		defendStartTime = Time.time;

	}

	public void DoReset()
	{
		if(Game.currentLevel.isBussy)
			return;
		canDefend = true;
		Debug.Log ("Keeper Reset...");
		playerAnimator.transform.position = originalPlayerPosition;
		lhTarget.StopDefending ();
		rhTarget.StopDefending ();
		isDefending = false;
		defDir = Vector3.zero;
		leftHandTarget.transform.position = leftHandTargetStartPosition;
		rightHandTarget.transform.position = rightHandTargetStartPosition;
	}

	/// <summary>
	/// Start positions are captured on enable so DoReset can put the targets and player back; with
	/// ExecuteInEditMode this also runs in the editor.
	/// </summary>
	void OnEnable()
	{
		leftHandTargetStartPosition = leftHandTarget.transform.position;
		rightHandTargetStartPosition = rightHandTarget.transform.position;
		originalPlayerPosition = playerAnimator.transform.position;

	}

	// Use this for initialization
	void Start()
	{
		lhTarget = ikController.leftHandTarget.GetComponent<KeeperHandTarget>();
		rhTarget = ikController.rightHandTarget.GetComponent<KeeperHandTarget>();

	}

	public float minDefZ = 0.5f;
	Vector3 lhPos = Vector3.zero;
	Vector3 rhPos = Vector3.zero;

	void FixedUpdate()
	{
		Vector3 bPos = ballRigidBody.position;
		lhPos = bPos + leftHandTargetAdjust;
		rhPos = bPos + rightHandTargetAdjust;
		// Both hands are pinned to the keeper's z plus minDefZ, whatever the ball's depth.
		lhPos.z = transform.position.z + minDefZ;
		rhPos.z = transform.position.z + minDefZ;
		if (isDefending) {
			// With defendDuration 1 and cddAdd 0.5, d is 1.5, so 0.75 s in gives defendPos 0.5; at
			// 1.5 s the defend ends.
			float p = Time.time - defendStartTime;
			float d = defendDuration + cddAdd;
			if (p < d) {
				p /= d;
				defendPos = p;
			} else {
				defendPos = 0;
				isDefending = false;
			}

		} else {
			defendPos = 0;
		}
		// Hand targets follow the ball only after a defend has started and until DoReset sets
		// canDefend again.
		if (!canDefend) {
			lhTarget.transform.position = lhPos;
			rhTarget.transform.position = rhPos;
		}
		// Outside a defend defendPos is 0, so the layer weight is defendCurve at 0, which is 0 for
		// the default linear curve.
		playerAnimator.SetLayerWeight (1, defendCurve.Evaluate (defendPos));
	}
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.R)) {
			level.player.Reset ();
			DoReset ();
		}
	}
	public void AnimEvent(Animator anim, string name)
	{
		switch (name)
		{
			case "Done":
                // onDefendDone is cleared in DoDefend, so the Done event ends each defend at most
                // once.
                if (isDefending && !onDefendDone)
                {
                    defendDoneTime = Time.time;
                    onDefendDone = true;
                    isDefending = false;
                    Debug.Log("Defend Anim Done...");

                }
				break;
			
		}
	}
}
