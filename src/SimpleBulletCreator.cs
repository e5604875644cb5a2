/*
 * Spawns simple bullets with speed, lifetime, damage, health and scale derived from skill
 * percentages. Each value is interpolated between its base and max; penetration drives both
 * lifetime and health. Health death and timeout share one handler that unsubscribes from both and
 * destroys the bullet through the Instantiator.
 */
using UnityEngine;

public class SimpleBulletCreator : BulletCreator
{
    public GameObject BulletPrefab;
    public float BaseSpeed = 3f;
    public float MaxSpeed = 6f;
    public float BaseLifeTime = 4f;
    public float MaxLifeTime = 8f;
    public float BaseDamage = 100f;
    public float MaxDamage = 300f;
    public float BaseHealth = 10f;
    public float MaxHealth = 100f;

    public override Bullet Create(Vector3 position, Vector3 direction, TankController owner)
    {
        GameObject bulletInstance = Instantiator.Instantiate(BulletPrefab);
        SimpleBullet bullet = bulletInstance.GetComponent<SimpleBullet>();
        bullet.transform.position = position;
        // A Vector3 direction becomes a Vector2 here, so its z is dropped.
        bullet.SetMovement(direction, GetSpeed());
        bullet.LifeTime = GetLifeTime();
        bullet.Damage = GetDamage();
        bullet.transform.localScale = GetScale()*Vector3.one;
        bullet.Owner = owner;

        float maxHealth = GetHealth();
        Health bulletHealth = bullet.GetComponent<Health>();
        bulletHealth.Initialize(maxHealth, maxHealth);
        bulletHealth.Died += OnBulletDied;
        // Timeout and death use the same handler, so either ends the bullet exactly once and
        // removes both subscriptions.
        bullet.TimeOut += OnBulletDied;

        // Called last, after LifeTime is set, because it starts the lifetime timer.
        bullet.Initialize();

        return bullet;
    }

    private void OnBulletDied(GameObject gameObject)
    {
        gameObject.GetComponent<Health>().Died -= OnBulletDied;
        var bullet = gameObject.GetComponent<SimpleBullet>();
        bullet.Deinitialize();
        bullet.TimeOut -= OnBulletDied;
        Instantiator.Destroy(gameObject);
    }

    private float GetSpeed()
    {
        // With the defaults and a percentage of 0.5: speed 4.5, lifetime 6, damage 200, health 55.
        return BaseSpeed + (MaxSpeed - BaseSpeed)*BulletSpeed.Percentage;
    }

    private float GetLifeTime()
    {
        return BaseLifeTime + (MaxLifeTime - BaseLifeTime)*BulletPenetration.Percentage;
    }

    private float GetDamage()
    {
        return BaseDamage + (MaxDamage - BaseDamage)*BulletDamage.Percentage;
    }

    private float GetHealth()
    {
        return BaseHealth + (MaxHealth - BaseHealth)*BulletPenetration.Percentage;
    }

    protected virtual float GetScale()
    {
        // Grows with damage and stops growing at 1600: damage 200 gives 0.64 + 0.5 × 0.125 =
        // 0.7025.
        return 0.64f + 0.5f*Mathf.Min(1, GetDamage()/1600f);
    }
}
