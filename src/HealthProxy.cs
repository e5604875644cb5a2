/*
 * Returns the parent object's Health, looked up on the first call and then cached.
 */
using UnityEngine;

public class HealthProxy : MonoBehaviour {
	public Health health;

    public Health GetHealth()
    {
        if (health == null)
        {
            health = transform.parent.GetComponent<Health>();
        }
        return health;
    }
}
