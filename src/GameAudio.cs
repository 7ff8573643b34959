/*
 * Drives menu music from menuLevel, a value the Animator on this object moves through states such
 * as MenuIn and MenuOut. Game calls OptChanged when options change, and GoToState moves the
 * Animator only while sound is enabled.
 */
using UnityEngine;

public class GameAudio : MonoBehaviour {

    public AudioSource menuAudio;
    [Range(0, 1)]
    public float menuLevel = 0;

    // Use this for initialization
    void Start()
    {
        if (!Game.Current.optSoundEnabled)
            this.menuAudio.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
	    // Playback starts once menuLevel rises above 0 and stops when it drops to 0. Between
	    // those, the volume follows menuLevel every frame.
	    if (menuAudio.isPlaying == false && this.menuLevel > 0)
            menuAudio.Play();

        if (menuAudio.isPlaying)
        {
            if (this.menuLevel <= 0.0f)
                menuAudio.Stop();
            else
                menuAudio.volume = this.menuLevel;
        }
	}

    public void GoToState(string state,float crossDur = 2.0f)
    {
        if (!Game.Current.optSoundEnabled)
            return;
        Animator anim = this.GetComponent<Animator>();
        // State names missing on layer 0 are ignored. A crossDur of 0 or less jumps to the state
        // immediately.
        if (anim.HasState(0, Animator.StringToHash(state)))
        {
            if (crossDur > 0)
                anim.CrossFade(state, crossDur, 0, 0f);
            else
                anim.Play(state, 0, 0f);
        }
    }

    public void OptChanged()
    {
        Animator anim = this.GetComponent<Animator>();
        AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
        // The crossfade is skipped when already in the target state, so repeated calls do not
        // restart it.
        if (!Game.Current.optSoundEnabled)
        {
            if (state.shortNameHash != Animator.StringToHash("MenuOut"))
                anim.CrossFade("MenuOut", 2, 0, 0f);
        }
        else
        {
            if (state.shortNameHash != Animator.StringToHash("MenuIn"))
                anim.CrossFade("MenuIn", 2, 0, 0f);
        }
    }
}
