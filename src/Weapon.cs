using UnityEngine;

/// <summary>
/// One barrel of a tank view. While IsShooting it fires each time its reload time has passed;
/// views that pace their weapons themselves call Shoot directly.
/// </summary>
public class Weapon : MonoBehaviour
{
    public float BaseReloadTime = 1;
    public float MinReloadTime = 0.3f;
    /// <summary>
    /// How hard each shot pushes the owner back, against the barrel's facing.
    /// </summary>
    public float Recoil = 0.5f;

    public TankController Owner;
    public BulletCreator BulletCreator;
    public Skill ReloadSkill;
    public bool IsShooting;

    private float lastShootTime;

    /// <summary>
    /// Readies the weapon for its new owner, so the first shot comes at once.
    /// </summary>
    public void Initialize()
    {
        lastShootTime = float.NegativeInfinity;
    }

    private void Update()
    {
        if (IsShooting && Time.time - lastShootTime > GetReloadTime())
        {
            Shoot();
        }
    }

    public void Shoot()
    {
        lastShootTime = Time.time;
        Vector3 direction = transform.right;
        BulletCreator.Create(transform.position, direction, Owner);
        Owner.Recoil(-direction * Recoil);
    }

    public float GetReloadTime()
    {
        // Like TwinTankView: reload time goes from the base at 0% to the minimum at 100%.
        return BaseReloadTime + (MinReloadTime - BaseReloadTime) * ReloadSkill.Percentage;
    }
}
