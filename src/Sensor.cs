/*
 * Trigger-based perception for one tank: the sensor copies its Owner's position every frame and
 * keeps lists of the mobs, other tanks and other tanks' bullets whose colliders are inside its
 * trigger. Entries are added on trigger enter and dropped on trigger exit or when the object
 * raises its Destroyed event, so the lists follow what is currently in range. Behaviours and
 * AIManager read these lists directly or through the closest-object queries. Disabling the sensor
 * empties all three lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sensor : MonoBehaviour
{
    public Transform Owner;
    public List<Mob> Mobs = new List<Mob>();
    public List<TankController> Tanks = new List<TankController>();
    public List<Bullet> Bullets = new List<Bullet>();

    void OnTriggerEnter2D(Collider2D other)
    {
        GameObject go = other.gameObject;
        if (AddMob(go))
            return;
        if (AddTank(go))
            return;
        if (AddBullet(go))
            return;
    }
    void OnTriggerExit2D(Collider2D other)
    {
        GameObject go = other.gameObject;
        if (RemoveMob(go))
            return;
        if (RemoveTank(go))
            return;
        if (RemoveBullet(go))
            return;
    }
    bool AddMob(GameObject go)
    {
        MobProxy proxy = go.GetComponent<MobProxy>();
        if (proxy)
        {
            Mob mob = proxy.GetMob();
            // Add does not check for duplicates; the removal paths use RemoveAll, which drops
            // every copy of the mob.
            Mobs.Add(mob);
            mob.Destroyed += OnMobDestroyed;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fired by a mob's Destroyed event; removing a handler that is already gone is a no-op in C#,
    /// so the second unsubscribe in RemoveMob does nothing.
    /// </summary>
    void OnMobDestroyed(Mob mob)
    {
        mob.Destroyed -= OnMobDestroyed;
        RemoveMob(mob);
    }
    bool RemoveMob(GameObject go)
    {
        MobProxy proxy = go.GetComponent<MobProxy>();
        if (proxy)
        {
            Mob mob = proxy.GetMob();
            mob.Destroyed -= OnMobDestroyed;
            Mobs.RemoveAll((x) => { return x == mob; });
            return true;
        }
        return false;
    }
    void RemoveMob(Mob mob)
    {
        mob.Destroyed -= OnMobDestroyed;
        Mobs.RemoveAll((x) => { return x == mob; });
    }
    bool AddTank(GameObject go)
    {
        TankControllerProxy proxy = go.GetComponent<TankControllerProxy>();
        if (proxy)
        {
            TankController tank = proxy.GetTankController();
            // The owner's own tank counts as handled, so the bullet check is skipped, but it is
            // never stored in Tanks.
            if (tank.transform == Owner)
                return true;
            Tanks.Add(tank);
            tank.Destroyed += OnTankDestroyed;
            return true;
        }
        return false;
    }
    void OnTankDestroyed(TankController tankController)
    {
        tankController.Destroyed -= OnTankDestroyed;
        RemoveTank(tankController);
    }
    bool RemoveTank(GameObject go)
    {
        TankControllerProxy proxy = go.GetComponent<TankControllerProxy>();
        if (proxy)
        {
            TankController tank = proxy.GetTankController();
            tank.Destroyed -= OnTankDestroyed;
            Tanks.RemoveAll((x) => { return x == tank; });
            return true;
        }
        return false;
    }
    void RemoveTank(TankController tank)
    {
        tank.Destroyed -= OnTankDestroyed;
        Tanks.RemoveAll((x) => { return x == tank; });
    }
    public bool AddBullet(GameObject go)
    {
        BulletProxy proxy = go.GetComponent<BulletProxy>();
        if (proxy)
        {
            Bullet bullet = proxy.GetBullet();
            // Bullets fired by the owner are ignored here and on exit, so they never appear in the
            // list AIManager dodges.
            if (bullet.Owner.transform == Owner)
                return true;
            Bullets.Add(bullet);
            bullet.Destroyed += OnBulletDestroyed;
            return true;
        }
        return false;
    }
    void OnBulletDestroyed(Bullet bullet)
    {
        bullet.Destroyed -= OnBulletDestroyed;
        RemoveBullet(bullet);
    }
    bool RemoveBullet(GameObject go)
    {
        BulletProxy proxy = go.GetComponent<BulletProxy>();
        if (proxy)
        {
            Bullet bullet = proxy.GetBullet();
            if (bullet.Owner.transform == Owner)
                return true;
            bullet.Destroyed -= OnBulletDestroyed;
            // Unlike mobs and tanks, List.Remove drops only the first matching entry.
            Bullets.Remove(bullet);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only removes the list entry; OnBulletDestroyed has already unsubscribed before calling this.
    /// </summary>
    void RemoveBullet(Bullet bullet)
    {
        Bullets.Remove(bullet);
    }
    void Update()
    {
        // Keeps the trigger centred on the owner, which the distance queries below rely on; Owner
        // must be assigned or this throws every frame.
        transform.position = Owner.position;
    }
    public TankController GetClosestTank()
    {
        // min is a squared distance, so only tanks within sqrt(100000), about 316 units, can be
        // returned; with none in range the result is null. The mob and bullet queries use the same
        // limit.
        double min = 100000;
        Vector3 pos = transform.position;
        TankController closest = null;
        for (int i = 0; i < Tanks.Count; i++)
        {
            TankController tank = Tanks[i];
            float distance = (tank.transform.position - pos).sqrMagnitude;
            if (distance < min)
            {
                min = distance;
                closest = tank;
            }
        }
        return closest;
    }
    public Mob GetClosestMob()
    {
        double min = 100000;
        Vector3 pos = transform.position;
        Mob closest = null;
        for (int i = 0; i < Mobs.Count; i++)
        {
            Mob mob = Mobs[i];

            float distance = (mob.transform.position - pos).sqrMagnitude;
            if (distance < min)
            {
                min = distance;
                closest = mob;
            }
        }
        return closest;
    }
    public Bullet GetClosestBullet()
    {
        double min = 100000;
        Vector3 pos = transform.position;
        Bullet closest = null;
        for (int i = 0; i < Bullets.Count; i++)
        {
            Bullet bullet = Bullets[i];

            float distance = (bullet.transform.position - pos).sqrMagnitude;
            if (distance < min)
            {
                min = distance;
                closest = bullet;
            }
        }
        return closest;
    }
    public float GetDistanceTo(Transform tr)
    {
        return (tr.position - transform.position).magnitude;
    }
    void OnDisable()
    {
        Tanks.Clear();
        Bullets.Clear();
        Mobs.Clear();
    }
}
