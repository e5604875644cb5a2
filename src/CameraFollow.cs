/*
 * Moves the camera smoothly toward a target in LateUpdate, after the target has moved for the
 * frame.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float interpVelocity;
    public float minDistance;
    public float followDistance;
    public GameObject Target;
    public Vector3 offset;
    private Vector3 targetPos;
    public float speed = 5;

    private void Start()
    {
        targetPos = transform.position;
    }

    private void LateUpdate()
    {
        if (Target)
        {
            Vector3 posNoZ = transform.position;
            // The z axis is taken from the target, so the difference is purely planar and the
            // camera keeps its own depth.
            posNoZ.z = Target.transform.position.z;

            Vector3 diff = Target.transform.position - posNoZ;
            interpVelocity = diff.magnitude*speed;
            // Step size grows with distance: at distance 2 and speed 5 it moves 10 units per
            // second along the gap.
            targetPos = transform.position + (diff).normalized*interpVelocity*Time.deltaTime;

            // A second Lerp toward the stepped point plus offset damps the motion further.
            transform.position = Vector3.Lerp(transform.position, targetPos + offset, 12f * Time.deltaTime);
        }
    }
}
