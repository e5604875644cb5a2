/*
 * Bullet kind that lives until its Health dies, with damage tied to the BulletDamage skill.
 * Initialize subscribes to skill increases and sets Damage, and Deinitialize fires a parameterless
 * Destroyed and then unsubscribes every listener. Its Destroyed event hides the base event, and
 * the base OnDisable raises only the base one.
 */
using System;
using System.Collections.Generic;

public abstract class ControlledBullet : Bullet
{
    private const float BaseDamage = 25f;
    private const float MaxDamage = 100f;

    public Health Health;
    public Skill BulletDamage;

    /// <summary>
    /// Records every handler added through the event, one entry per add, so ClearDestroyedDelegates
    /// can remove them all later.
    /// </summary>
    private List<Action> delegates = new List<Action>();

    public new event System.Action Destroyed
    {
        add
        {
            destroyed += value;
            delegates.Add(value);
        }
        remove
        {
            destroyed -= value;
            delegates.Remove(value);
        }
    }

    private event Action destroyed;

    /// <summary>
    /// BulletDamage must be assigned before this, because it subscribes to that skill and reads it.
    /// </summary>
    public virtual void Initialize()
    {
        BulletDamage.Increased += OnDamageIncreased;
        Damage = GetDamage();
    }

    public virtual void Deinitialize()
    {
        // Listeners are told first, then the skill subscription and every listener are dropped so
        // a reused or destroyed bullet keeps no links.
        InvokeDestroyed();

        BulletDamage.Increased -= OnDamageIncreased;
        ClearDestroyedDelegates();
    }

    protected void InvokeDestroyed()
    {
        if (destroyed != null)
        {
            destroyed();
        }
    }

    private void OnDamageIncreased(float percent)
    {
        Damage = GetDamage();
    }

    private float GetDamage()
    {
        // Maps skill percentage onto 25..100: a percentage of 0.5 gives 25 + 0.5 × 75 = 62.5.
        return BaseDamage + BulletDamage.Percentage*(MaxDamage - BaseDamage);
    }

    private void ClearDestroyedDelegates()
    {
        foreach (var del in delegates)
        {
            destroyed -= del;
        }
    }
}
