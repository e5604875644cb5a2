/*
 * Attack state: aims and fires at the closest sensed tank, keeping about Distance units from it,
 * and stops firing when none is sensed.
 */
using UnityEngine;

using System;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

class HuntBehaviour : Behaviour
{
    public float Distance = 4;

    public override void Update()
    {
        TankController tank = Sensor.GetClosestTank();
        if (tank)
        {
            Vector3 dir = tank.transform.position - TankController.transform.position;

            TankController.SetLookDirection(dir);
            TankController.Shoot(true);

            float currDis = dir.magnitude;
            // Dead band of 1 around Distance: with 4, the tank holds still between 3 and 5, backs
            // off at 2.5 and closes in at 6.
            if(Math.Abs(currDis - Distance) > 1)
            {
                if(currDis < Distance)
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
