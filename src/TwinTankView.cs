/*
 * Fires its barrels in turn rather than together. The IsShooting override only stores the flag,
 * and while it is set Update fires the next weapon once per reload interval.
 */
using UnityEngine;

class TwinTankView : TankView
{
    public float BaseReloadTime = 1;
    public float MinReloadTime = 0.3f;

    /// <summary>
    /// Starts at 0, so the first shot waits until Time.time passes the reload time.
    /// </summary>
    private float lastShootTime;
    private int currentWeapon;

    public override bool IsShooting
    {
        get { return isShooting; }
        set
        {
            if (isShooting != value)
            {
                isShooting = value;
            }
        }
    }

    private void Update()
    {
        if (IsShooting)
        {
            if (Time.time - lastShootTime > GetReloadTime())
            {
                Shoot();
            }
        }
    }

    private void Shoot()
    {
        lastShootTime = Time.time;
        Weapons[currentWeapon].Shoot();
        currentWeapon = (currentWeapon + 1)%Weapons.Count;
    }

    private float GetReloadTime()
    {
        // Runs from 1 s at skill 0 down to 0.3 s at skill 1; 0.5 gives 0.65 s.
        return BaseReloadTime + (MinReloadTime - BaseReloadTime) * Skills.Reload.Percentage;
    }
}
