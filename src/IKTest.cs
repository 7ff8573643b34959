using UnityEngine;
using System;

public class IKTest : MonoBehaviour
{
	public Animator anim;
	public Transform targetR ;
	[Range(0.0f, 1.0f)]
	public float weightR = 0.0f;

	// Use this for initialization
	void Start ()
	{

	}

	//a callback for calculating IK
	void OnAnimatorIK()
	{
		// Without a target, the hand keeps its animated pose.
		if (targetR != null)
		{
			//set the position and weight of the right hand
			anim.SetIKPosition(AvatarIKGoal.RightHand, targetR.position);
			// A weight of 0 leaves the animated hand; a weight of 1 pins it to targetR.
			anim.SetIKPositionWeight(AvatarIKGoal.RightHand, weightR);
		}
	}
}
