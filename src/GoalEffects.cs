/*
 * When AnimationDone is called, tells the assigned Level that its "GoalEffects" job ended.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class GoalEffects : MonoBehaviour {
    private Animator an;
    public Level level;

	// Use this for initialization
	void Start () {
        an = this.GetComponent<Animator>();
	}
	
    public void AnimationDone()
    {
        level.OnJobEnded("GoalEffects");
    }
}
