/*
 * Fires drones on its own whether or not IsShooting is set. Whenever fewer than MaximumBullets are
 * out and the reload time has passed, Update fires the next weapon in turn, and OnBulletDestroyed
 * frees a slot.
 */
using UnityEngine;

public class OverseerTankView : TankView
{
    public int MaximumBullets = 6;
    public float BaseReloadTime = 4;
    public float MinReloadTime = 2;
    /// <summary>
    /// Starting at -4 lets the first drone leave on the first frame at the default 4 s reload.
    /// </summary>
    private float lastShotTime = -4;
    private int currentBullets;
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
        if (currentBullets < MaximumBullets)
        {
            if (Time.time - lastShotTime > GetReloadTime())
            {
                Shoot();
            }
        }
    }

    private void Shoot()
    {
        lastShotTime = Time.time;
        currentBullets++;
        Weapons[currentWeapon].Shoot();
        // Needs at least one weapon; the index cycles through 0 to Count-1.
        currentWeapon = (currentWeapon + 1)%Weapons.Count;
    }

    /// <summary>
    /// A Reload skill of 0 gives 4 s, 0.5 gives 3 s, and 1 gives 2 s.
    /// </summary>
    private float GetReloadTime()
    {
        return BaseReloadTime + Skills.Reload.Percentage*(MinReloadTime - BaseReloadTime);
    }

    public void OnBulletDestroyed()
    {
        currentBullets--;
    }
}
