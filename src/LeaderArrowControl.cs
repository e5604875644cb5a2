/*
 * Points an on-screen arrow toward a target transform when that target is outside the main
 * camera's view, and pins the arrow to the screen edge. SetTarget sets the target, and Update
 * checks it every frame. If the target has been deactivated, it is dropped and the arrow is
 * hidden. If the target is inside the viewport, the arrow is hidden.
 */
using UnityEngine;

public class LeaderArrowControl : MonoBehaviour, ITargetReceiver
{
    /// <summary>
    /// Margin in viewport units (0 to 1) that keeps the arrow off the very edge: 0.04 of the screen
    /// width and height.
    /// </summary>
    private const float offset = 0.04f;

    public Transform Arrow;
    public Transform TargetTank;

    private Camera cam;

    private void Awake()
    {
        cam = Camera.main;
    }

    public void SetTarget(Transform target)
    {
        TargetTank = target;
    }

    private void Update()
    {
        if (TargetTank == null)
            return;

        if (!TargetTank.gameObject.activeSelf)
        {
            TargetTank = null;
            Arrow.gameObject.SetActive(false);
            return;
        }

        var vectorInViewport = cam.WorldToViewportPoint(TargetTank.position);

        float xToDisplay = 0f;
        float yToDisplay = 0f;
        bool shouldDisplay = true;

        var diff = TargetTank.position - cam.transform.position;
        // Angle of the camera-to-target direction, shifted by 90 degrees so that 0 points up. The
        // four corner cases keep this angle, while the side cases below replace it with a fixed 0,
        // 90, 180 or 270.
        var angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg - 90f;

        if (vectorInViewport.x < 0)
        {
            xToDisplay = offset;

            if (vectorInViewport.y < 0)
            {
                yToDisplay = offset;
            }
            else if (vectorInViewport.y < 1)
            {
                // For a target at viewport (-0.3, 0.5), the arrow sits at (0.04, 0.5), turned 90
                // degrees.
                yToDisplay = Mathf.Clamp(vectorInViewport.y, offset, 1f - offset);
                angle = 90f;
            }
            else
            {
                yToDisplay = 1f - offset;
            }
        }
        else if (vectorInViewport.x < 1f)
        {
            xToDisplay = Mathf.Clamp(vectorInViewport.x, offset, 1f - offset);
            if (vectorInViewport.y < 0)
            {
                yToDisplay = offset;
                angle = 180f;
            }
            else if (vectorInViewport.y < 1f)
            {
                shouldDisplay = false;
            }
            else
            {
                yToDisplay = 1f - offset;
                angle = 0f;
            }
        }
        else
        {
            xToDisplay = 1f - offset;
            if (vectorInViewport.y < 0)
            {
                yToDisplay = offset;
            }
            else if (vectorInViewport.y < 1f)
            {
                yToDisplay = Mathf.Clamp(vectorInViewport.y, offset, 1f - offset);
                angle = 270f;
            }
            else
            {
                yToDisplay = 1f - offset;
            }
        }

        if (Arrow.gameObject.activeSelf != shouldDisplay)
        {
            Arrow.gameObject.SetActive(shouldDisplay);
        }

        Arrow.position = cam.ViewportToScreenPoint(new Vector3(xToDisplay, yToDisplay));
        Arrow.rotation = Quaternion.Euler(0, 0, angle);
    }
}
