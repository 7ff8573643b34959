/*
 * Each time another script sets cheer, plays the next clip from cheerClips on this object's
 * AudioSource, cycling through the array in order.
 */
using UnityEngine;

public class CheerAudio : MonoBehaviour {

	AudioSource audio;

	public bool cheer = false;
	int cCheer=0;

	public AudioClip[] cheerClips = new AudioClip[0];

	// Use this for initialization
	void Start () {
	
		audio = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (cheer)
		{
			cheer = false;
	
			if (cheerClips == null || cheerClips.Length == 0)
				return;

			// Guards against the array shrinking after the last play, which would leave the index
			// out of range.
			if (cCheer >= cheerClips.Length)
				cCheer = 0;
							
			audio.PlayOneShot (cheerClips [cCheer]);
			
			cCheer++;

			if ( cCheer >= cheerClips.Length){
				
				cCheer =0;
				}
		}
	}
}
