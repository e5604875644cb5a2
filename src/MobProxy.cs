/*
 * Returns the Mob assigned to it, with no lookup or caching.
 */
using UnityEngine;

public class MobProxy : MonoBehaviour {
    public Mob Mob;

    public Mob GetMob()
    {
        return Mob;
    }
}
