/*
 * Turns rotateObject, or this object when none is set, about rotateDirection, scaled each frame by
 * a curve evaluated against time with ping-pong wrapping. A random speed between directionSpeedMin
 * and directionSpeedMax is also drawn every directionSpeedUpdateInterval seconds.
 */
using UnityEngine;
using System;

public class AnimateRotationEx : MonoBehaviour {
	public	GameObject	rotateObject;
	
	public	Vector3		rotateDirection = Vector3.zero;

	/// <summary>
	/// Both default keys are 0, so the object does not turn until the curve is edited.
	/// </summary>
	public	AnimationCurve	directionCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);
	
	private float lastUpdateTime = 0.0f;
	public	float directionSpeedMin = 0.5f;
	public	float directionSpeedMax = 1.0f;
	public	float directionSpeedUpdateInterval = 1.0f;
		
	private	float dirCurvePos = 0.0f;
	
	private float directionSpeedCurrent = 1.0f;
	private float directionSpeedWanted = 1.0f;

	
	// Use this for initialization
	void Start () {
		if(this.rotateObject == null) {
			this.rotateObject = this.gameObject;
		}
		
		this.directionCurve.preWrapMode = WrapMode.PingPong;
		this.directionCurve.postWrapMode = WrapMode.PingPong;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - this.lastUpdateTime > this.directionSpeedUpdateInterval) {
			this.directionSpeedWanted = UnityEngine.Random.Range(this.directionSpeedMin, this.directionSpeedMax);
			this.lastUpdateTime = Time.time;
		}
	
		// PingPong wrap folds time back into the key range: with keys at 0 and 1 and an interval
		// of 1, time 2.5 evaluates at 0.5.
		float mv = this.directionCurve.Evaluate(Time.time * this.directionSpeedUpdateInterval);
		this.rotateObject.transform.Rotate(this.rotateDirection * mv * Time.deltaTime);
	}
}
