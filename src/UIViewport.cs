/*
 * Fits this camera's viewport to the screen box between two world transforms as seen by
 * sourceCamera. It recalculates in LateUpdate every frame, in edit mode too, and scales the
 * orthographic size with the box height. Nothing changes until both corner transforms are
 * assigned.
 */
using UnityEngine;

/// <summary>
/// Using this script you can mask out everything 3D in the scene, preserving only the background and 2D.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Viewport rects are normalised with the origin at bottom-left, so x comes from
            // topLeft, y from bottomRight, and height is topLeft.y minus bottomRight.y. Example:
            // corners (100,500) and (400,200) on an 800×600 screen give (0.125, 0.333, 0.375,
            // 0.5).
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
                (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

            // Example: fullSize 1 with a rect height of 0.5 gives an orthographic size of 0.5. The
            // camera fields are assigned only when their values differ.
            float actualSize = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != actualSize) mCam.orthographicSize = actualSize;
        }
    }
}
