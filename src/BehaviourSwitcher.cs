/*
 * Base for the objects that choose which Behaviour the AI runs next. A subclass implements
 * GetBehaviour and picks from the getters below. Each getter creates its behaviour on first
 * request and afterwards returns that same instance, so a behaviour keeps its fields between
 * switches. The getters never set Sensor or TankController; AIManager.SetBehaviour assigns them
 * each time it adopts the result.
 */
using UnityEngine;

using System;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;


public abstract class BehaviourSwitcher
{
    public TankController TankController;
    public Sensor Sensor;
    private Behaviour grindBehaviour;
    private Behaviour huntBehaviour;
    private Behaviour emptyBehaviour;
    private Behaviour exploreBehaviour;
    private Behaviour runAwayBehaviour;

    /// <summary>
    /// Called from AIManager's switching loop, which waits 2, 3 or 4 seconds between switches.
    /// </summary>
    public abstract Behaviour GetBehaviour();

    protected Behaviour GetGrindBehaviour()
    {
        if (grindBehaviour == null)
        {
            grindBehaviour = new GrindBehaviour();
        }
        return grindBehaviour;
    }

    protected Behaviour GetHuntBehaviour()
    {
        if (huntBehaviour == null)
        {
            huntBehaviour = new HuntBehaviour();
        }
        return huntBehaviour;
    }
    protected Behaviour GetEmptyBehaviour()
    {
        if (emptyBehaviour == null)
        {
            emptyBehaviour = new EmptyBehaviour();
        }
        return emptyBehaviour;
    }
    protected Behaviour GetExploreBehaviour()
    {
        if (exploreBehaviour == null)
        {
            exploreBehaviour = new ExploreBehaviour();
        }
        return exploreBehaviour;
    }
    public Behaviour GetRunAwayBehaviour()
    {
        if (runAwayBehaviour == null)
        {
            runAwayBehaviour = new RunAwayBehaviour();
        }
        return runAwayBehaviour;
    }
}
