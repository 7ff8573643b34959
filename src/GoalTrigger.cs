/*
 * Logs every collider entering this trigger and calls level.OnGoal for the Ball tag.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class GoalTrigger : MonoBehaviour {
    public Level level;

	void OnTriggerEnter(Collider other){
        Debug.Log ("Goal collision: "+other.name);
        if (other.tag == "Ball") {
            level.OnGoal ();
        }
    }
}
