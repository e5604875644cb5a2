/*
 * Makes simple mobs through Instantiator, resets their health to full, and releases them when they
 * die.
 */
using UnityEngine;

class SimpleMobCreator : MobCreator {
    public GameObject MobPrefab;

    public override Mob Create()
    {
        var gameObject = Instantiator.Instantiate(MobPrefab);
        var simpleMob = gameObject.GetComponent<SimpleMob>();
        var health = simpleMob.GetComponent<Health>();
        health.Initialize(health.MaxHealth, health.MaxHealth);
        health.Died += OnMobDied;

        return simpleMob;
    }

    private void OnMobDied(GameObject gameObject)
    {
        var health = gameObject.GetComponent<Health>();
        // Unsubscribing first keeps handlers from stacking when a pooled instance is created
        // again.
        health.Died -= OnMobDied;
        Instantiator.Destroy(gameObject);
    }
}
