/*
 * Spawns controlled bullets from a prefab. It wires each bullet's owner, damage skill and
 * destroyed listener. It sets the bullet's health from the penetration skill and initializes it
 * last. When that health dies, it unsubscribes, deinitializes and destroys the bullet.
 */
using UnityEngine;

public class ControlledBulletCreator : BulletCreator
{
    public OverseerTankView OverseerTankView;
    public GameObject BulletPrefab;
    public float BaseHealth = 10f;
    public float MaxHealth = 100f;

    public override Bullet Create(Vector3 position, Vector3 direction, TankController owner)
    {
        GameObject bulletInstance = Object.Instantiate(BulletPrefab);
        ControlledBullet bullet = bulletInstance.GetComponent<ControlledBullet>();
        bullet.transform.position = position;
        bullet.Owner = owner;
        bullet.BulletDamage = BulletDamage;
        // Because the variable is typed ControlledBullet, this subscribes to the parameterless
        // Destroyed event, which Deinitialize raises.
        bullet.Destroyed += OverseerTankView.OnBulletDestroyed;

        float maxHealth = GetHealth();
        Health bulletHealth = bullet.GetComponent<Health>();
        // Health starts full; with the defaults, a penetration percentage of 0.5 gives 10 + 90 ×
        // 0.5 = 55.
        bulletHealth.Initialize(maxHealth, maxHealth);
        bulletHealth.Died += OnBulletDied;

        // Called after BulletDamage is assigned, since Initialize subscribes to that skill.
        bullet.Initialize();

        return bullet;
    }

    private void OnBulletDied(GameObject gameObject)
    {
        gameObject.GetComponent<Health>().Died -= OnBulletDied;
        // Deinitialize raises Destroyed before the Instantiator removes the object.
        gameObject.GetComponent<ControlledBullet>().Deinitialize();
        Instantiator.Destroy(gameObject);
    }

    private float GetHealth()
    {
        return BaseHealth + (MaxHealth - BaseHealth)*BulletPenetration.Percentage;
    }
}
