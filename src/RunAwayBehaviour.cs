/*
 * Flee state: each frame the tank moves away from the sensed tanks and, if one qualifies, aims and
 * fires at the highest-level one while retreating.
 */
using UnityEngine;

using System;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

class RunAwayBehaviour : Behaviour
{
    public override void Update()
    {
        TankController.Move(GetMoveDirection());
        TankController target = GetTargetTank();
        if (target)
        {
            TankController.SetLookDirection(target.transform.position - TankController.transform.position);
            TankController.Shoot(true);
        }
        else
        {
            TankController.Shoot(false);
        }
    }
    /// <summary>
    /// Sums the offsets from each sensed tank to this tank and normalizes; a farther tank adds a
    /// longer offset, and with no tanks the zero vector stays zero.
    /// </summary>
    Vector3 GetMoveDirection()
    {
        Vector3 dir = Vector3.zero;

        var tanks = Sensor.Tanks;
        for (int i = 0; i < tanks.Count; i++)
        {
            var tank = tanks[i];
            dir += GetDirFromTank(tank);
        }
        return dir.normalized;
    }
    Vector3 GetDirFromTank(TankController tank)
    {
        return TankController.transform.position - tank.transform.position;
    }
    TankController GetTargetTank()
    {
        // Only a level strictly above 0 is picked and ties keep the earliest tank, so null is
        // returned when every sensed level is 0 or less.
        float maxLevel = 0;
        TankController result = null;

        var tanks = Sensor.Tanks;
        for (int i = 0; i < tanks.Count; i++)
        {
            var tank = tanks[i];
            if (tank.Level.CurrentLevel > maxLevel)
            {
                result = tank;
                maxLevel = tank.Level.CurrentLevel;
            }
        }
        return result;
    }
}
