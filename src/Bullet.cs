/*
 * Base component for projectiles that damage and push whatever they keep touching. Both 2D stay
 * callbacks lead into one handler. That handler first skips the owner's own tank and bullets, then
 * damages a Health and pushes a Rigidbody2D, each found on the touched object or through its proxy
 * component. When ApplyDamage returns true the owner's score grows, and disabling the component
 * raises Destroyed.
 */
using System;
using UnityEngine;

public abstract class Bullet : MonoBehaviour
{
    /// <summary>
    /// Tank whose body and bullets are ignored and who is credited with score; with a null Owner,
    /// other bullets that also have no owner count as friendly.
    /// </summary>
    public TankController Owner;

    /// <summary>
    /// A per-second rate, because the stay callbacks apply it on every physics step of contact.
    /// </summary>
    public float Damage;

    public event Action<Bullet> Destroyed;

    /// <summary>
    /// Read by subclasses such as SimpleBullet; this base class never uses it.
    /// </summary>
    public float LifeTime { get; set; }

    public void OnTriggerStay2D(Collider2D other)
    {
        OnAnyCollision(other.gameObject);
    }

    public void OnCollisionStay2D(Collision2D info)
    {
        OnAnyCollision(info.gameObject);
    }

    private void OnAnyCollision(GameObject go)
    {
        // Both owner checks run before any damage or push, so friendly contact has no effect at
        // all.
        if (IsOwnerBullet(go))
        {
            return;
        }

        if (IsOwnerTank(go))
        {
            return;
        }

        ProcessHealth(go);
        ProcessRigidbody(go);
    }

    private bool IsOwnerBullet(GameObject go)
    {
        // The object may hold the Bullet itself or only a BulletProxy that points to it, so both
        // places are checked.
        Bullet bullet = go.GetComponent<Bullet>();
        if (!bullet)
        {
            BulletProxy proxy = go.GetComponent<BulletProxy>();
            if (proxy)
            {
                bullet = proxy.GetBullet();
            }
        }
        if (bullet && bullet.Owner == Owner)
        {
            return true;
        }

        return false;
    }

    private bool IsOwnerTank(GameObject go)
    {
        TankController controller = go.GetComponent<TankController>();
        if (!controller)
        {
            TankControllerProxy proxy = go.GetComponent<TankControllerProxy>();
            if (proxy)
            {
                controller = proxy.GetTankController();
            }
        }
        if (controller && controller == Owner)
        {
            return true;
        }

        return false;
    }

    private void ProcessHealth(GameObject go)
    {
        Health health = go.GetComponent<Health>();
        if (!health)
        {
            HealthProxy proxy = go.GetComponent<HealthProxy>();
            if (proxy)
            {
                health = proxy.GetHealth();
            }
        }
        if (health)
        {
            // Damage is scaled by the fixed step, so Damage 100 with a 0.02 s step removes 2
            // points per step, or 100 per second of contact.
            if (health.ApplyDamage(Damage * Time.fixedDeltaTime))
            {
                if (!IsOwnerBullet(go))
                {
                    if (Owner)
                    {
                        TankController victim = health.gameObject.GetComponent<TankController>();
                        if (victim)
                        {
                            // Hitting a tank gives half its score with integer division, so a
                            // victim with 15 points gives 7.
                            Owner.Level.Score += victim.Level.Score / 2;
                        }
                        else
                        {
                            // Any other Health, such as a mob's, gives its maximum health
                            // truncated to an int.
                            Owner.Level.Score += (int) health.GetMaxHealth();
                        }
                    }
                }
            }
        }
    }

    private void ProcessRigidbody(GameObject go)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // The push comes from this bullet's own momentum: velocity (5, 0) with mass 2 gives a
        // force of (2, 0), applied again on every contact step.
        Vector2 velocity = rb.velocity*rb.mass*0.2f;
        ForceMode2D forceMode = ForceMode2D.Force;

        Rigidbody2D rigidbody = go.GetComponent<Rigidbody2D>();
        if (!rigidbody)
        {
            RigidbodyProxy proxy = go.GetComponent<RigidbodyProxy>();
            if (proxy)
            {
                rigidbody = proxy.GetRigidbody();
            }
        }
        if (rigidbody)
        {
            rigidbody.AddForce(velocity, forceMode);
        }
    }

    /// <summary>
    /// Runs when the component is disabled, which includes when the object is destroyed, so
    /// listeners learn the bullet is gone either way.
    /// </summary>
    public void OnDisable()
    {
        if (Destroyed != null)
        {
            Destroyed(this);
        }
    }
}
