/*
 * Keeps the background near the camera by moving it in Delta steps along each axis once the gap
 * passes Delta.
 */
using UnityEngine;

public class InfiniteBackground : MonoBehaviour
{
    public Transform Camera;
    public float Delta = 5f;

    private void LateUpdate()
    {
        var position = transform.position;
        // With Delta 5, a background at x 12 and a camera at x 6 differ by 6, so the background
        // moves to 7; each axis moves at most one step per frame.
        if (position.x - Camera.position.x > Delta)
        {
            position.x -= Delta;
        }
        else if (position.x - Camera.position.x < -Delta)
        {
            position.x += Delta;
        }
        if (position.y - Camera.position.y > Delta)
        {
            position.y -= Delta;
        }
        else if (position.y - Camera.position.y < -Delta)
        {
            position.y += Delta;
        }

        transform.position = position;
    }
}
