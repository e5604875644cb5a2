/*
 * Abstract creation and release of game objects; SimpleMobCreator goes through it, and
 * PoolsManager backs it with object pools.
 */
using UnityEngine;

public abstract class Instantiator : MonoBehaviour {
    public abstract GameObject Instantiate(GameObject gameObject);
    public abstract GameObject Instantiate(GameObject gameObject, Vector3 position);
    public abstract GameObject Instantiate(GameObject gameObject, Vector3 position, Quaternion rotation);
    public abstract void Destroy(GameObject gameObject);
}
