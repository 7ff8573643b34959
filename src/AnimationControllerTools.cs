/*
 * Pauses, resumes and scrubs one Animator state on layer 0. Turning playing off saves the Animator
 * speed, sets it to zero and records the normalized time. While paused, the state is replayed
 * every frame at animationPosition, so changing that field moves the pose. Turning playing back on
 * restores the saved speed and plays on from that position.
 */
using UnityEngine;

using Unity.JalvoDor.Utils;

[RequireComponent(typeof(Animator))]
public class AnimationControllerTools : MonoBehaviour {
	public	Animator	anim;
	
	private	int			stateHash;
	
	public	string		stateName = string.Empty;
	
	private float prevSpeed;
	public	bool		playing = true;
	private	bool		prevPlaying = true;
	
	public	bool 		controlPosition = false;
	[SerializeField][Range(0, 10)]
	public	float		animationPosition = 0.0f;
	
	// Use this for initialization
	void Start () {
		if(this.anim == null) {
			this.anim = this.GetComponent<Animator>();
		}
		
		// Without a state name, the state running on layer 0 at Start is the one controlled.
		if(this.stateName.Length > 0) {
			this.stateHash = Animator.StringToHash(this.stateName);
		}
		else {
			this.stateHash = this.anim.GetCurrentAnimatorStateInfo(0).fullPathHash;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(this.playing != this.prevPlaying) {
			this.prevPlaying = this.playing;
			
			if(this.playing) {
				this.anim.speed = this.prevSpeed;
				this.anim.Play(this.stateHash, 0, this.animationPosition);
			}
			else {
				this.prevSpeed = this.anim.speed;
				this.anim.speed = 0.0f;
				this.animationPosition = this.anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
				this.anim.StopPlayback();
			}
		}
		
		if(this.playing == false) {
			this.anim.Play(this.stateHash, 0, Misc.PhaseValue(this.animationPosition, 1.0f));
		}
	}
}
