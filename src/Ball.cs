using UnityEngine;

/// <summary>
/// The thrown ball. It notes when it has hit something and whether that was a keeper's hand, and
/// plays its splash.
/// </summary>
public class Ball : MonoBehaviour {
	public ParticleSystem splash;
	internal bool collided = false;
	internal bool keeperHit = false;

	void OnCollisionEnter(Collision collision) {
		collided = true;
		if (collision.gameObject.GetComponent<KeeperHandTarget>() != null) {
			keeperHit = true;
		}
	}

	public void DoSplash() {
		splash.Play();
	}
}
