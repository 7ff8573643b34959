/*
 * Shows a progress bar by scaling a container's x axis to the progress value, and hides the
 * container while progress is exactly 0.
 */
using UnityEngine;
using System;

public class Progress : MonoBehaviour
{
    public Transform progCont;

    [Range(0, 1)]
    public float progress = 0;

    void Start()
    {

    }

    void FixedUpdate()
    {
        if (progress == 0)
        {
            // Only an exact 0 hides the bar, so a tiny nonzero value still shows a thin strip.
            progCont.gameObject.SetActive(false);
        }
        else
        {
            progCont.gameObject.SetActive(true);
            Vector3 s = progCont.localScale;
            // The progress value becomes the x scale directly, so 0.5 gives a bar at half its full
            // width.
            s.x = progress;
            progCont.localScale = s;
        }
    }
}
