/*
 * Applies level-up results to a tank. On a new tier it asks the hierarchy for the types that
 * follow the current one and switches to a random one; on a new upgrade it spends every available
 * upgrade point on random skills. ChangeType builds the replacement view first and only then
 * destroys the old one, re-linking the new view's proxies and weapons to the existing controller,
 * health and Rigidbody2D.
 */
using UnityEngine;

using System;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

public class TierUpgrader
{
    public Instantiator Instantiator;
    public IHierarchy Hierarchy;
    public TankViewFactory Factory;
    public TankController TankController;

    public TierUpgrader(Instantiator instantiator, IHierarchy hierarchy, TankViewFactory factory, TankController tankController)
    {
        Instantiator = instantiator;
        Hierarchy = hierarchy;
        Factory = factory;
        TankController = tankController;
    }

    public void OnNewTier(Level level)
    {
        TankType.Types[] nextTypes = Hierarchy.GetNextFor(TankController.Type);
        // With no successor types the tank keeps its type, but the log line still runs.
        if (nextTypes.Length > 0)
        {
            // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can
            // be picked.
            ChangeType(nextTypes[Random.Range(0, nextTypes.Length)]);
        }
        Debug.Log("type changed " + TankController.Type);
    }
    public void OnNewUpgrade(int available)
    {
        // The loop counts down Level.AvailableUpgrades, increasing one random available skill per
        // point until it reaches 0; e.g. 3 points give three Increase calls.
        if (TankController.Level.AvailableUpgrades > 0)
        {
            do
            {
                Skill skill = TankController.Skills.GetRandomAvailableSkill();
                skill.Increase();
                TankController.Level.AvailableUpgrades--;
            } while (TankController.Level.AvailableUpgrades > 0);
        }
    }
    public void ChangeType(TankType.Types type)
    {
        // If the factory returns null, nothing has been touched yet and the old view stays in
        // place.
        TankView newTankView = Factory.CreateTank(type, TankController.Skills);
        if (newTankView == null)
        {
            Debug.LogWarning("unable to create tankview: " + type);
            return;
        }

        TankController.TankView.transform.parent = null;
        Instantiator.Destroy(TankController.TankView.gameObject);
        TankController.TankView = newTankView;
        TankController.Type = type;

        newTankView.GetComponentInChildren<TankControllerProxy>().tankController = TankController;

        foreach (var weapon in newTankView.Weapons)
        {
            weapon.Owner = TankController;
            weapon.Initialize();
        }
        newTankView.GetComponentInChildren<HealthProxy>().health = TankController.Health;
        newTankView.GetComponentInChildren<RigidbodyProxy>().RB = TankController.GetComponent<Rigidbody2D>();

        // Parented with zero local offset, identity rotation and unit scale so the view sits
        // exactly on the tank body.
        newTankView.transform.parent = TankController.transform;
        newTankView.transform.localRotation = Quaternion.identity;
        newTankView.transform.localPosition = Vector3.zero;
        newTankView.transform.localScale = Vector3.one;
    }
}
