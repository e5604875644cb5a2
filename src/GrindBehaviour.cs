/*
 * Farming state: aims and fires at the closest sensed mob while adjusting range to it, and stops
 * firing when no mob is sensed.
 */
using UnityEngine;

using System;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

class GrindBehaviour : Behaviour
{
    public float Distance = 2;      // Расстояния, на котором должны быть мобы
    public override void Update()
    {
        Mob mob = Sensor.GetClosestMob();
        if (mob)
        {
            Vector3 dir = mob.transform.position - TankController.transform.position;

            TankController.SetLookDirection(dir);
            TankController.Shoot(true);


            float currDis = dir.magnitude;
            // Moves only when off Distance by more than 2; with Distance 2 that means beyond 4
            // units, e.g. at 5 it drives toward the mob, so the backing-off branch needs a larger
            // Distance to fire.
            if (Math.Abs(currDis - Distance) > 2)
            {
                if (currDis < Distance)
                {
                    TankController.Move(-dir);
                }
                else
                {
                    TankController.Move(dir);
                }
            }
        }
        else
        {
            TankController.Shoot(false);
        }

    }
}
