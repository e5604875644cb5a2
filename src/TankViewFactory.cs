/*
 * Maps each tank class to the creator that builds its view and lets the inspector edit that map.
 * Unity does not serialize dictionaries, so OnBeforeSerialize copies the map into VisibleCreators
 * and OnAfterDeserialize rebuilds it from that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class TankViewFactory : MonoBehaviour, ISerializationCallbackReceiver
{
    public List<TypeCreator> VisibleCreators = new List<TypeCreator>();
    private Dictionary<TankType.Types, TankViewCreator> creators = new Dictionary<TankType.Types, TankViewCreator>();
    
    public TankView CreateTank(TankType.Types type, Skills skills)
    {
        // An unregistered type throws KeyNotFoundException here; null comes back only for a row
        // whose creator is empty.
        var creator = creators[type];
        if (creator != null)
        {
            return creator.Build(skills);
        }
        return null;
    }

    public void OnBeforeSerialize()
    {
        VisibleCreators.Clear();
        foreach (var type in creators.Keys)
        {
            VisibleCreators.Add(new TypeCreator(type, creators[type]));
        }
    }

    public void OnAfterDeserialize()
    {
        creators.Clear();
        foreach (var typeCreator in VisibleCreators)
        {
            // A duplicate key from a newly added inspector row is bumped to the next unused enum
            // value so it can be edited rather than lost.
            while (creators.ContainsKey(typeCreator.Key))
            {
                // For example, a second Twin row becomes Sniper if Sniper is free. A key stepped
                // past TriAngle becomes an unnamed value.
                typeCreator.Key++;
            }
            creators[typeCreator.Key] = typeCreator.Creator;
        }
    }

    /// <summary>
    /// Marked Serializable so Unity can store the rows and show them in the inspector.
    /// </summary>
    [Serializable]
    public class TypeCreator
    {
        public TankType.Types Key;
        public TankViewCreator Creator;

        public TypeCreator(TankType.Types key, TankViewCreator creator)
        {
            Key = key;
            Creator = creator;
        }
    }
}
