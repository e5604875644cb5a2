/*
 * Bullet that expires by timer as well as by health. Initialize starts a coroutine that waits
 * LifeTime seconds and then raises TimeOut with its GameObject; its creator handles that like a
 * death.
 */
using System;
using System.Collections;
using UnityEngine;

public class SimpleBullet : Bullet
{
    public Health Health;

    public event Action<GameObject> TimeOut;

    public void Initialize()
    {
        // Stopping earlier coroutines means a second Initialize restarts the timer instead of
        // adding one.
        StopAllCoroutines();
        StartCoroutine(DelayedDestroy());
    }

    public void Deinitialize()
    {
    }

    private IEnumerator DelayedDestroy()
    {
        // LifeTime must be set before Initialize, because it is read only when the wait begins.
        yield return Yielders.Get(LifeTime);

        InvokeTimeOut();
    }

    private void InvokeTimeOut()
    {
        if (TimeOut != null)
        {
            TimeOut(gameObject);
        }
    }

    public void SetHealth(float maxHealth, float healthPoints)
    {
        Health.Initialize(maxHealth, healthPoints);
    }

    public void SetMovement(Vector2 direction, float speed)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // The direction is not normalized here, so its length scales the speed.
        rb.velocity = direction*speed;
    }
}
