using UnityEngine;

/// <summary>
/// While enabled with a target, turns its transform to look at the target after each frame's
/// movement.
/// </summary>
public class LookAtObject : MonoBehaviour {
	public Transform targetObject;

	void LateUpdate() {
		if (targetObject != null) {
			transform.LookAt(targetObject);
		}
	}
}
