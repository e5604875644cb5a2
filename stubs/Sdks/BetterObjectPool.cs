// Stand-in for the BetterObjectPool asset: keeps inactive clones of a prefab to hand out again, and
// sends OnSpawn and OnDespawn to the instance.
using System.Collections.Generic;
using UnityEngine;

public class BetterObjectPool : MonoBehaviour
{
    public GameObject objectPrefab;
    public int initialMax;
    public int minInPool;

    private readonly List<GameObject> free = new List<GameObject>();
    private int inUse;

    /// <summary>Fills the pool with initialMax inactive clones.</summary>
    public virtual void Awake()
    {
        for (int i = 0; i < initialMax; i++)
        {
            AddFree();
        }
    }

    /// <summary>Keeps at least minInPool free.</summary>
    public virtual void Update()
    {
        while (free.Count < minInPool)
        {
            AddFree();
        }
    }

    public GameObject GetInstanceFromPool()
    {
        free.RemoveAll(go => go == null);
        GameObject instance;
        if (free.Count > 0)
        {
            instance = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            instance.SetActive(true);
        }
        else
        {
            instance = Instantiate(objectPrefab);
        }
        inUse++;
        instance.SendMessage("OnSpawn");
        return instance;
    }

    /// <summary>Takes back any instance, one it did not make too.</summary>
    public void RemoveInstanceFromPool(GameObject instance)
    {
        if (free.Contains(instance))
        {
            return;
        }
        instance.SendMessage("OnDespawn");
        instance.SetActive(false);
        free.Add(instance);
        inUse = Mathf.Max(0, inUse - 1);
    }

    public string GetInfoText() => objectPrefab.name + ": " + inUse + " in use, " + free.Count + " free";

    private void AddFree()
    {
        var instance = Instantiate(objectPrefab);
        instance.SetActive(false);
        free.Add(instance);
    }
}
