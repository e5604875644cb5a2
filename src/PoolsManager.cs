/*
 * Implements Instantiator with one object pool per prefab tag. Awake builds the pools listed in
 * Prefabs. Instantiate takes an instance from the pool matching the given object's tag and places
 * it, and Destroy hands an object back to the pool for its tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PoolsManager : Instantiator {

    [System.Serializable]
    public class PrefabTuple
    {
        public GameObject Prefab;
        public int Count;
    }

    public Text DebugText;
    public List<PrefabTuple> Prefabs = new List<PrefabTuple>();

    private Dictionary<string, BetterObjectPool> pools = new Dictionary<string, BetterObjectPool>();

    private void Awake()
    {
        foreach (PrefabTuple pair in Prefabs)
        {
            AddPool(pair.Prefab, pair.Count);
        }
    }

    private void AddPool(GameObject prefab, int count)
    {
        // The pool's fields are set right after AddComponent; ObjectPool runs its own setup from
        // Start, after they are in place.
        ObjectPool pool = new GameObject(prefab.tag + "Pool").AddComponent<ObjectPool>();
        pool.enabled = true;
        pool.initialMax = count;
        pool.objectPrefab = prefab;
        pool.minInPool = 1;
        pool.transform.parent = transform;

        // Pools are keyed by tag, so two prefabs that share a tag make Add throw
        // ArgumentException.
        pools.Add(prefab.tag, pool);
    }

    public override GameObject Instantiate(GameObject gameObject)
    {
        return Instantiate(gameObject, Vector3.zero, Quaternion.identity);
    }

    public override GameObject Instantiate(GameObject gameObject, Vector3 position)
    {
        return Instantiate(gameObject, position, Quaternion.identity);
    }

    public override GameObject Instantiate(GameObject gameObject, Vector3 position, Quaternion rotation)
    {
        // Any object carrying a pooled tag is served from that pool, whatever prefab it came from.
        if (pools.ContainsKey(gameObject.tag))
        {
            GameObject instance = pools[gameObject.tag].GetInstanceFromPool();
            instance.transform.position = position;
            instance.transform.rotation = rotation;

            return instance;
        }
        Debug.LogError("Failed to instantiate " + gameObject.tag);
        return null;
    }

    public override void Destroy(GameObject gameObject)
    {
        if (pools.ContainsKey(gameObject.tag))
        {
            pools[gameObject.tag].RemoveInstanceFromPool(gameObject);
        }
        else
        {
            Debug.LogError("Failed to find pool to release " + gameObject.tag);
        }
    }
}
