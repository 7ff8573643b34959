using UnityEngine;

public class BaseCamera : MonoBehaviour {

    public bool UseLookAt = false;
    public GameObject LookAtObject;

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update () {
        // The camera turns only while UseLookAt is set and a target is assigned; otherwise its
        // rotation is left alone.
        if (UseLookAt && LookAtObject != null)
            transform.LookAt(LookAtObject.transform);
    }
}
