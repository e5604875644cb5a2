/*
 * Picks the next state by priority: any sensed tank leads to hunting or fleeing, else a sensed mob
 * leads to grinding, else exploring.
 */
using UnityEngine;

public class ForwardBehaviourSwitcher : BehaviourSwitcher
{
    public override Behaviour GetBehaviour()
    {
        TankController tank = Sensor.GetClosestTank();
        if (tank)
        {
            if (Sensor.Tanks.Count == 1)
            {
                // Hunt only when the closest tank is the lone one in range and has a lower level
                // or less health; every other tank case flees.
                if (tank.Level.CurrentLevel < TankController.Level.CurrentLevel || tank.Health.HealthPoints < TankController.Health.HealthPoints)
                {
                    return GetHuntBehaviour();
                }
            }
            return GetRunAwayBehaviour();
        }

        Mob mob = Sensor.GetClosestMob();
        if (mob)
        {
            return GetGrindBehaviour();
        }

        return GetExploreBehaviour();
    }
}
