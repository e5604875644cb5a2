/*
 * Applies contact damage on every physics step to whatever this object touches by trigger or
 * collision, finding the target's Health directly or through a HealthProxy. It ignores bullets
 * from the same owner, and when ApplyDamage returns true it adds the target's max health, cast to
 * int, to the owner's level score.
 */
using UnityEngine;

class BodyDamage : MonoBehaviour 
{
    public float Damage;
    public TankController Owner;

    public void OnTriggerStay2D(Collider2D other)
    {
        var obj = other.gameObject;
        var bp = obj.GetComponent<BulletProxy>();
        if (bp && bp.GetBullet().Owner == Owner)
            return;

        var h = obj.GetComponent<Health>();
        if (!h)
        {
            var hp = obj.GetComponent<HealthProxy>();
            if (hp)
                h = hp.GetHealth();
        }
        // Damage is scaled by the fixed timestep, so 50 with a 0.02 s step applies 1 per call.
        if (h && h.ApplyDamage(Damage * Time.fixedDeltaTime))
        {
            // Unlike the collision path, a target that is a bullet earns no score here.
            if (Owner && !bp)
                Owner.Level.Score += (int)h.GetMaxHealth();
        }
    }

    public void OnCollisionStay2D(Collision2D collision)
    {
        var obj = collision.collider.gameObject;
        var bp = obj.GetComponent<BulletProxy>();
        if (bp && bp.GetBullet().Owner == Owner)
            return;

        // A body that has a Mob skips objects carrying MobProxy.
        if (GetComponent<Mob>() && obj.GetComponent<MobProxy>())
            return;

        var h = obj.GetComponent<Health>();
        if (!h)
        {
            var hp = obj.GetComponent<HealthProxy>();
            if (hp)
                h = hp.GetHealth();
        }
        if (h && h.ApplyDamage(Damage * Time.fixedDeltaTime))
        {
            if (Owner)
                Owner.Level.Score += (int)h.GetMaxHealth();
        }
    }
}
