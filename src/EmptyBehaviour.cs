/*
 * A behaviour whose Update does nothing; AIManager starts with it before the first switch.
 */
using UnityEngine;

public class EmptyBehaviour : Behaviour
{
    public override void Update()
    {
    }
}
