/*
 * After each frame's updates, fits this camera's viewport to the screen area between two world
 * transforms as seen by sourceCamera, and scales its orthographic size by that area's height.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera"), ExecuteInEditMode, RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    public  Camera sourceCamera;
    public Transform topLeft, bottomRight;
    public float fullSize = 1f;
    private Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();

        if (sourceCamera == null)
        {
            sourceCamera = Camera.main;
        }
    }

    void LateUpdate()
    {

        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Viewport rects start at the bottom left: on a 1000 by 1000 screen, tl (100,500) and
            // br (300,200) give x 0.1, y 0.2, width 0.2, height 0.3.
            Rect rect = new Rect(
                tl.x / Screen.width,
                br.y / Screen.height,
                (br.x - tl.x) / Screen.width,
                (tl.y - br.y) / Screen.height
            );

            float s = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != s) mCam.orthographicSize = s;
        }
    }
}
