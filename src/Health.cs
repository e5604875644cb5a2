/*
 * Tracks hit points for one object, regenerates them over time and reports death once through the
 * Died event.
 */
using UnityEngine;
using System;

public class Health : MonoBehaviour
{

    public float MaxHealth;
    public float HealthPoints;
    public float Regeneration;
    public bool ShowHealth = true;
    private bool died;
    private HealthBarFollow healthBar;

    public event Action<GameObject> Died;

    public void Initialize(float maxHealth, float healthPoints)
    {
        MaxHealth = maxHealth;
        HealthPoints = healthPoints;
        died = false;
    }

    private void Update()
    {
        // Regeneration is per second: with 2 and a 0.5 s frame, health rises by 1, capped at
        // MaxHealth.
        if (Regeneration > 0 && HealthPoints < MaxHealth)
        {
            HealthPoints += Regeneration * Time.deltaTime;
            if (HealthPoints > MaxHealth)
            {
                HealthPoints = MaxHealth;
            }
        }
    }

    /**
     * Apply specified damage and returns true if this health reaches 0 HP by this time.
     */
    public bool ApplyDamage(float damage)
    {
        if (!gameObject.activeSelf)
        {
            return false;
        }

        // Once the object is dead at 0 HP, further hits neither lower health nor raise Died again.
        if (died && HealthPoints == 0)
        {
            return false;
        }

        HealthPoints -= damage;

        if (HealthPoints <= 0)
        {
            // Health is clamped to 0, which the died check above depends on.
            HealthPoints = 0;
            InvokeDied();
            died = true;
            return true;
        }

        // The bar is created lazily, on the first hit that does not kill.
        if (ShowHealth && healthBar == null)
        {
            healthBar = HealthBarCreator.CreateBar(this);
        }

        return false;
    }

    private void InvokeDied()
    {
        if (Died != null)
        {
            Died(gameObject);
        }
    }

    public float GetMaxHealth ()
	{
		return MaxHealth;
	}

    void OnDisable()
    {
        // Clearing the flag on disable lets a reused object die again.
        died = false; 

    }
}
