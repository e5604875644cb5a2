/*
 * Controlled bullet that circles its owner. Each frame it aims at a point one unit from the owner
 * on the line toward the bullet, rotated 30 degrees around the owner, and then moves forward at
 * 0.7 units per second. This keeps steering it onto a ring around the tank.
 */
using UnityEngine;

public class TriangleBullet : ControlledBullet
{
    private const float Radius = 1f;

    private Vector3 rotationVector = new Vector3(0, 0, 30);

    private void Update()
    {
        // Owner at the origin and bullet at (3,0): the point is (1,0), and rotated 30° it is
        // (0.866, 0.5), so the bullet turns toward (-2.134, 0.5), about 166.8°.
        var direction = Owner.transform.position - transform.position;
        var norm = direction.normalized;
        direction -= norm*Radius;
        Vector3 p = transform.position + direction;
        Vector3 np = RotatePointAroundPivot(p, Owner.transform.position, rotationVector);
        Vector3 toPoint = np - transform.position;

        SetLookDirection(toPoint);
        // Moving along transform.right works because SetLookDirection points the local x axis at
        // the target.
        transform.position += transform.right*Time.deltaTime*0.7f;
    }

    private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles)*dir; // rotate it
        point = dir + pivot; // calculate rotated point
        return point; // return it
    }

    private void SetLookDirection(Vector3 direction)
    {
        // A zero vector has no angle, so the previous rotation is kept.
        if (direction != Vector3.zero)
        {
            var angle = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
}
