/*
 * Spins the object at a constant rate: each frame adds rotation (degrees per second) times
 * deltaTime to its Euler angles, in local space when local is set and in world space otherwise.
 */
using UnityEngine;

public class AnimateRotation : MonoBehaviour {
	public	bool local = false;
	public	Vector3		rotation = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(this.local) {
			Vector3 arot = this.transform.localRotation.eulerAngles;
			arot += this.rotation * Time.deltaTime;
			this.transform.localRotation = Quaternion.Euler(arot);
		}
		else {
			Vector3 arot = this.transform.rotation.eulerAngles;
			arot += this.rotation * Time.deltaTime;
			this.transform.rotation = Quaternion.Euler(arot);
		}
	}
}
