/*
 * Returns the parent object's Bullet, looked up on the first call and then cached.
 */
using UnityEngine;

public class BulletProxy : MonoBehaviour {
    public Bullet bullet;

    public Bullet GetBullet()
    {
        if (bullet == null)
        {
            bullet = transform.parent.GetComponent<Bullet>();
        }
        return bullet;
    }
}
