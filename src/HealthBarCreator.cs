/*
 * Spawns health bars under its own transform and lets other code reach it through a static
 * instance set in Start. CreateBar works only after that Start has run, and the last instance to
 * start replaces any earlier one.
 */
using UnityEngine;

public class HealthBarCreator : MonoBehaviour
{
    public GameObject HealthBarPrefab;
    public Camera Camera;

    private static HealthBarCreator healthBarCreator;

    private void Start()
    {
        healthBarCreator = this;
    }

    public HealthBarFollow Create(Health health)
    {
        var go = Instantiate(HealthBarPrefab);
        go.transform.SetParent(transform);
        var healthBar = go.GetComponent<HealthBarFollow>();
        // Scale is reset after parenting because SetParent keeps world scale by default.
        go.transform.localScale = Vector3.one;
        healthBar.Health = health;
        healthBar.Camera = Camera;
        return healthBar;
    }

    public static HealthBarFollow CreateBar(Health health)
    {
        return healthBarCreator.Create(health);
    }
}
