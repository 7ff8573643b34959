/*
 * Keeps a rigidbody bobbing around the Water object's height plus WaterOffset and wobbling about
 * its three axes. Start snaps the object to that rest height; each physics step then pushes it
 * back when it leaves a band around that height or rotation, and adds small random forces and
 * torques while it is inside.
 */
using UnityEngine;
using System;

public class Bouyancy : MonoBehaviour {
	
	public GameObject Water;
	private Rigidbody _objectRigidbody;
	public float MaxMagnitudeY = 0.01f;
	public float MaxSpeedY = 0.1f;
	public float RotationMagnitude = 0.01f;
	public float RotationSpeed = 0.01f;
	/// <summary>
	/// Shared random source for the in-band pushes, created once per component.
	/// </summary>
	private readonly System.Random _rnd = new System.Random();
	public float WaterOffset = 0;

	// Use this for initialization
	void Start () {
		_objectRigidbody = GetComponent<Rigidbody>();
		transform.position = new Vector3(transform.position.x, Water.transform.position.y + WaterOffset, transform.position.z);
	}
	
	
	/// <summary>
	/// Maps NextDouble's [0, 1) onto [minimum, maximum): with -0.1 and 0.1, a draw of 0.75 gives
	/// 0.75 * 0.2 - 0.1 = 0.05.
	/// </summary>
	double getRandomDouble(double minimum, double maximum)
	{
		return _rnd.NextDouble() * (maximum - minimum) + minimum;
	}

	// Update is called once per frame
	void FixedUpdate () {
		// The band is rest height ± MaxMagnitudeY. Above it, the downward force is the body's full
		// speed on all axes plus MaxSpeedY, so the push grows the faster the body moves.
		if (transform.position.y>=Water.transform.position.y+WaterOffset+MaxMagnitudeY)
		{
			_objectRigidbody.AddForce(new Vector3(0, -_objectRigidbody.velocity.magnitude-MaxSpeedY, 0));
		}
		else if (transform.position.y<=Water.transform.position.y+WaterOffset-MaxMagnitudeY)
		{
			_objectRigidbody.AddForce(new Vector3(0, _objectRigidbody.velocity.magnitude+MaxSpeedY, 0));
		}
		else
		{
			// Inside the band, a random vertical force in [-MaxSpeedY, MaxSpeedY) keeps the motion
			// from settling.
			_objectRigidbody.AddForce(new Vector3(0, (float)getRandomDouble(-MaxSpeedY, MaxSpeedY), 0));
		}

		// This compares the quaternion's x component, not an angle in degrees; past
		// ±RotationMagnitude the torque opposes it by angular speed plus RotationSpeed, otherwise
		// it is random.
		if (transform.rotation.x>=RotationMagnitude)
		{
			_objectRigidbody.AddTorque(new Vector3(-_objectRigidbody.angularVelocity.magnitude- RotationSpeed, 0, 0));
		}
		else if (transform.rotation.x<=-RotationMagnitude)
		{
			_objectRigidbody.AddTorque(new Vector3(_objectRigidbody.angularVelocity.magnitude+ RotationSpeed, 0, 0));
		}
		else
		{
			_objectRigidbody.AddTorque(new Vector3((float)getRandomDouble(-RotationSpeed, RotationSpeed), 0, 0));
		}

		// Same scheme for the y component.
		if (transform.rotation.y>=RotationMagnitude)
		{
			_objectRigidbody.AddTorque(new Vector3(0 ,-_objectRigidbody.angularVelocity.magnitude- RotationSpeed, 0));
		}
		else if (transform.rotation.y<=-RotationMagnitude)
		{
			_objectRigidbody.AddTorque(new Vector3(0 ,_objectRigidbody.angularVelocity.magnitude+ RotationSpeed, 0));
		}
		else
		{
			_objectRigidbody.AddTorque(new Vector3(0 , (float)getRandomDouble(-RotationSpeed, RotationSpeed), 0));
		}

		// Same scheme for the z component.
		if (transform.rotation.z>=RotationMagnitude)
		{
			_objectRigidbody.AddTorque(new Vector3(0 , 0, -_objectRigidbody.angularVelocity.magnitude- RotationSpeed));
		}
		else if (transform.rotation.z<=-RotationMagnitude)
		{
			_objectRigidbody.AddTorque(new Vector3(0, 0, _objectRigidbody.angularVelocity.magnitude+ RotationSpeed));
		}
		else
		{
			_objectRigidbody.AddTorque(new Vector3(0 , 0, (float)getRandomDouble(-RotationSpeed, RotationSpeed)));
		}
	}
}
