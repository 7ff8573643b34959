/*
 * Drives one keeper hand as a physics target that reaches for the ball. Each physics step it
 * blends a smoothed direction toward the ball. When the ball comes closer than a randomly drawn
 * distance, the hand's body turns non-kinematic and gets an impulse along that direction. Once the
 * hand drifts farther than stopAtDistance from the keeper, it is made kinematic again and may
 * notify the keeper. The IK weight of the chosen hand eases toward 0.5 while the keeper defends
 * and toward 0 otherwise.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent (typeof (Rigidbody))]
public class KeeperHandTarget : MonoBehaviour {
	public Keeper keeper;
	public bool rightHand = true;
	public PlayerIKController ikController;
	public float defendAtDistance = 3f;
	public float defendAtDistanceMin = 2f;
	public float defendAtDistanceMax = 4f;
	[Range (0, 1)]
	public float angleSpeed = 1f;
	public Rigidbody ball;
	public float defentForce = 1f;
	Vector3 ballDir = Vector3.forward;
	Vector3 curDir = Vector3.forward;
	float ballDistance;
	[Range (0, 1)]
	public float handSpeed = 1f;
	internal bool isDefending = false;
	public float stopAtDistance = 2f;
	Rigidbody rb;
	float curHandWeight = 0f;
	Vector3 orPos;
	Quaternion orRot;
	public bool notifyStopDefending = false;
	public Vector3 ballDirAdjust = Vector3.zero;
	public Vector3 ballDirMul = Vector3.one;

	void OnEnable () {
		orPos = transform.position;
		orRot = transform.rotation;
		rb = GetComponent<Rigidbody> ();
		// Drawn in [min, max) here and again each time defending starts, so the reaction distance
		// varies from save to save.
		defendAtDistance = Random.Range (defendAtDistanceMin, defendAtDistanceMax);
	}

	void FixedUpdate () {
		if (!Game.isLevelLoaded) {
			return;
		}
		if (Game.currentLevel.isBussy) {
			return;
		}
		ballDistance = Vector3.Distance (transform.position, ball.position);
		// ballDirAdjust shifts the aim point before normalising, and ballDirMul then scales each
		// axis, so the result need not be unit length.
		ballDir = (ball.position + ballDirAdjust - transform.position).normalized;
		ballDir.x *= ballDirMul.x;
		ballDir.y *= ballDirMul.y;
		ballDir.z *= ballDirMul.z;
		// Vector3.Slerp returns its second argument at t = 1, so angleSpeed 1 keeps the old
		// direction unchanged and 0 snaps straight to ballDir.
		curDir = Vector3.Slerp (ballDir, curDir, angleSpeed);
		if (ballDistance < defendAtDistance) {
			// The impulse fires only on the transition into defending, not on every step the ball
			// stays close.
			if (!isDefending) {
				isDefending = true;
				rb.isKinematic = false;
				defendAtDistance = Random.Range (defendAtDistanceMin, defendAtDistanceMax);
				rb.AddForce (curDir * defentForce, ForceMode.Impulse);
			}
		}
		if (isDefending) {
			if (Vector3.Distance (transform.position, keeper.transform.position) > stopAtDistance) {
				
				isDefending = false;
				rb.isKinematic = true;
				StopDefending ();


				// Notifies the keeper only when the flag is set and the keeper is idle but allowed
				// to defend.
				if (notifyStopDefending && !keeper.isDefending && keeper.canDefend) {
					keeper.OnHandStopDefending ();
				}
			}
		}
		if (keeper.isDefending) {
			curHandWeight = .5f;
		} else {
			curHandWeight = 0f;
		}
		if (rightHand) {
			// With handSpeed 0.5 and a target of 0.5, the weight goes 0 → 0.25 → 0.375; the
			// rotation weight simply mirrors it.
			ikController.rightHandWeight = Mathf.Lerp (ikController.rightHandWeight, curHandWeight, handSpeed);
			ikController.rightHandRotationWeight = ikController.rightHandWeight;
		} else {
			ikController.leftHandWeight = Mathf.Lerp (ikController.leftHandWeight, curHandWeight, handSpeed);
			ikController.leftHandRotationWeight = ikController.leftHandWeight;
		}
	}

	/// <summary>
	/// While defending and the level is not busy, makes the body kinematic, restores both the
	/// transform and the rigidbody pose saved in OnEnable, and zeroes both velocities.
	/// </summary>
	public  void StopDefending () {
		if (Game.currentLevel.isBussy) {
			return;
		}

		if (isDefending) {
			Debug.Log ("Hand stop defending...");
			isDefending = false;
			rb.isKinematic = true;

			transform.position = orPos;
			transform.rotation = orRot;

			rb.position = orPos;
			rb.rotation = orRot;

			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}
	}
}
