using UnityEngine;

public class Goal : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Start calls DoUpdate once, and Update does nothing.
        this.DoUpdate();
    }

    // Update is called once per frame
    void Update () {
	}

    void DoUpdate()
    {
    }
}
