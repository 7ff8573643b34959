/*
 * Makes an object drift around the position it had at Start. Every positionTime seconds it picks a
 * new target: that start point plus a random offset on each axis, between minPosition and
 * maxPosition. Each frame the object eases toward the current target.
 */
using UnityEngine;
using System;

public class AnimatePosition : MonoBehaviour {
	private Vector3 startPos;
	private Vector3 npos;
	
	public	Vector3 minPosition = Vector3.zero;
	public	Vector3 maxPosition = Vector3.zero;
	
	[Range(0, 50)]
	public	float lerpTime = 1.0f;
	
	[Range(0, 50)]
	public	float positionTime = 1.0f;

	private float cpTime = 1.0f;
	private float posTime = -1.0f;
	
	// Use this for initialization
	void Start () {
		this.startPos = this.transform.position;
		this.posTime = Time.time;
		this.cpTime = this.positionTime;
		
		this.npos = startPos;
	}
	
	// Update is called once per frame
	void Update () {
		float fct = Time.time - this.posTime;
		
		if(fct > this.cpTime) {
			this.cpTime = this.positionTime;
			this.posTime = Time.time;
			
			this.npos = new Vector3(this.startPos.x + UnityEngine.Random.Range(this.minPosition.x, this.maxPosition.x), 
				this.startPos.y + UnityEngine.Random.Range(this.minPosition.y, this.maxPosition.y), 
				this.startPos.z + UnityEngine.Random.Range(this.minPosition.z, this.maxPosition.z));
		}

		// Each frame covers deltaTime*lerpTime of the remaining distance, e.g. 0.02*1 = 2%, so
		// motion slows near the target; Lerp clamps t at 1, so a product of 1 or more snaps
		// straight to the target.
		this.transform.position = Vector3.Lerp(this.transform.position, this.npos, Time.deltaTime * this.lerpTime);
	}
}
