/*
 * Plays level sound from flags that other code sets. Each frame Update copies volume to all three
 * sources and consumes goal, miss and whissle once each to play their sounds. FadeOut and FadeIn
 * play animator states, and isOut keeps either from repeating. With sound off at Start, the object
 * deactivates itself.
 */
using UnityEngine;

public class LevelAudio : MonoBehaviour {

	[Range (0,1)]
	public float volume = 1f;
	private Animator anim;
	private AudioSource audio;
	public AudioSource idleAudioSource;
	public AudioSource whissleSource;

	public AudioClip goalClip;
	public AudioClip missClip;

	/// <summary>
	/// Set true to request one playback; Update clears it after playing.
	/// </summary>
	public bool goal = false;
	public bool miss = false;
	public string state = "idle";
	public bool whissle = false;
	bool isOut = false;

	public void FadeOut () {
		if (isOut) {
			return;
		}
		if (!this.gameObject.activeSelf) {
			return;
		}
		anim.Play ("FadeOut");
		isOut = true;
	}

	public void FadeIn () {

		if (!isOut) {
			return;
		}
		// FadeIn also does nothing while sound is disabled in the options.
		if (!Game.Current.optSoundEnabled) {
			return;
		}
		if (!this.gameObject.activeSelf) {
			return;
		}

		anim.Play ("FadeIn");
		isOut = false;
	}
		

	void Start () {
		if (Game.Current.optSoundEnabled) {
			anim = this.GetComponent<Animator> ();
			anim.Play ("FadeIn");
			audio = this.GetComponent<AudioSource> ();
		} else {
			this.gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Game.Current.optSoundEnabled) {
			audio.volume = volume;
			idleAudioSource.volume = volume;
			whissleSource.volume = volume;
			if (goal) {
				goal = false;
				audio.PlayOneShot (goalClip);
			}
			if (miss) {
				miss = false;
				audio.PlayOneShot (missClip);
			}
			if (whissle) {
				whissle = false;
				whissleSource.Play ();
			}
		}
	}
}
