/*
 * Each IK pass, pulls both hands toward their target transforms, offset by a fixed vector, and
 * forwards named animation events to the keeper and player references. Start caches the Animator
 * that both paths use.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerIKController : MonoBehaviour {
	
	public Player player;
	public Keeper keeper;
	
	private Animator anim;

	public Transform rightHandTarget;
	public Transform leftHandTarget;
	[Range(0,1)]
	public float rightHandWeight;
	[Range(0,1)]
	public float leftHandWeight;
	
	[Range(0,1)]
	public float rightHandRotationWeight;
	[Range(0,1)]
	public float leftHandRotationWeight;
	
	public Vector3 rightPositionAdjust  = Vector3.zero;
	public Vector3 leftPositionAdjust  = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	void OnAnimatorIK()
	{
		anim.SetIKPosition(AvatarIKGoal.RightHand,  rightHandTarget.position+rightPositionAdjust);
		anim.SetIKRotation(AvatarIKGoal.RightHand,  rightHandTarget.rotation);
		anim.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandWeight );
		// Rotation weight is scaled by position weight, so a hand with position weight 0 gets no
		// rotation either; for example, 0.5 times 0.8 gives 0.4.
		anim.SetIKRotationWeight(AvatarIKGoal.RightHand,  rightHandWeight * rightHandRotationWeight );
		
		anim.SetIKPosition(AvatarIKGoal.LeftHand,  leftHandTarget.position+leftPositionAdjust);
		anim.SetIKRotation(AvatarIKGoal.LeftHand,  leftHandTarget.rotation);
		anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandWeight );
		anim.SetIKRotationWeight(AvatarIKGoal.LeftHand,  leftHandWeight * leftHandRotationWeight );
	}
	
	
	/// <summary>
	/// Each reference is checked on its own, so when both are set, both get the event.
	/// </summary>
	public void AnimEvent(string name){
		if(keeper != null){
			keeper.AnimEvent(anim,name);
		}
		
		if(player != null){
			player.AnimEvent(anim,name);
		}
	}
}
