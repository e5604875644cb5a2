/*
 * Builds mobs by type through a type-to-creator dictionary. Unity does not serialize dictionaries,
 * so it is mirrored into VisibleCreators on save and rebuilt from that list on load.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobFactory : MonoBehaviour, ISerializationCallbackReceiver
{
    [System.Serializable]
    public class TypeCreator
    {
        public MobType.Types Key;
        public MobCreator Creator;

        public TypeCreator(MobType.Types key, MobCreator creator)
        {
            Key = key;
            Creator = creator;
        }
    }

    public List<TypeCreator> VisibleCreators = new List<TypeCreator>();

    private Dictionary<MobType.Types, MobCreator> creators = new Dictionary<MobType.Types, MobCreator>();

    public Mob CreateMob(MobType.Types type)
    {
        // A type with no entry throws KeyNotFoundException; an entry with a null creator returns
        // null.
        MobCreator creator = creators[type];
        if (creator != null)
        {
            return creator.Create();
        }
        else
        {
            return null;
        }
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
            /* Increment a duplicated key once so that a newly added
             * entry gets its own key after enum type modification.*/
            if (creators.ContainsKey(typeCreator.Key))
            {
                // Example: two Triangle entries make the second one Hexagon. The incremented key
                // is not checked again, so it replaces any creator already stored under it.
                typeCreator.Key++;
            }

            creators[typeCreator.Key] = typeCreator.Creator;
        }
    }
}
