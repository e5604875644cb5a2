/*
 * Base for mobs; raises Destroyed whenever the component is disabled.
 */
using System;
using UnityEngine;

public abstract class Mob : MonoBehaviour
{
    public event Action<Mob> Destroyed;

    public virtual void OnDisable()
    {
        if (Destroyed != null)
        {
            Destroyed(this);
        }
    }
}
