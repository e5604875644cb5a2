/*
 * Wandering state: each frame the tank drives along its current right axis while aiming slightly
 * off it, and the turn side flips periodically.
 */
using UnityEngine;

class ExploreBehaviour : Behaviour
{
    Transform cachedTransform;
    int changeRotationPeriod = 100;
    int direction = 1;
    public override void Update()
    {
        TankController.SetLookDirection(Quaternion.Euler(0, 0, 30 * Time.deltaTime * direction) * GetCachedTransform().right);
        TankController.Move(GetCachedTransform().right);
        // Flips when the frame count is a multiple of the period; the new period is 100 to 299
        // frames, since the integer Random.Range excludes its maximum.
        if (Time.frameCount % changeRotationPeriod == 0)
        {
            changeRotationPeriod = Random.Range(100, 300);
            direction *= -1;
        }
    }
    Transform GetCachedTransform()
    {
        if (null == cachedTransform)
        {
            cachedTransform = TankController.transform;
        }
        return cachedTransform;
    }
}
