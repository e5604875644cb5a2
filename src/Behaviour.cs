/*
 * Base for per-frame AI states; the owner assigns Sensor and TankController before Update.
 */
using UnityEngine;

public abstract class Behaviour
{
    public Sensor Sensor;
    public TankController TankController;

    public abstract void Update();
}
