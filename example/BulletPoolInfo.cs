using System.Linq;
using UnityEngine;

/// <summary>
/// Beside the PoolInfo text: hands it the pool the game's bullets come from, as the inspector
/// would. PoolsManager builds that pool in its Awake, after the scene builder, so this looks it up
/// in Start, before the text's first Update.
/// </summary>
public class BulletPoolInfo : MonoBehaviour
{
    public PoolsManager Pools;
    public GameObject Bullet;

    private void Start()
    {
        GetComponent<ActiveInfoText>().currentPool = Object.FindObjectsOfType<BetterObjectPool>()
            .First(pool => pool.transform.parent == Pools.transform && pool.objectPrefab == Bullet);
    }
}
