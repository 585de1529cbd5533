using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of projectiles and effects and hands them out in turn, so shooting does
/// not create objects.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    private Dictionary<int, Queue<GameObject>> poolDictionary = new Dictionary<int, Queue<GameObject>>();

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Makes the copies once per prefab; later calls for the same prefab add none. The bool is
    /// kept for the callers: thrown projectiles are recognised by their component on reuse.
    /// </summary>
    public void CreatePool(GameObject prefab, int poolSize, bool thrown)
    {
        int poolKey = prefab.GetInstanceID();
        if (poolDictionary.ContainsKey(poolKey)) return;

        Queue<GameObject> pool = new Queue<GameObject>();
        poolDictionary.Add(poolKey, pool);

        GameObject poolHolder = new GameObject(prefab.name + " pool");
        poolHolder.transform.SetParent(transform);

        for (int i = 0; i < poolSize; i++)
        {
            GameObject newObject = Instantiate(prefab);
            newObject.SetActive(false);
            newObject.transform.SetParent(poolHolder.transform);
            pool.Enqueue(newObject);
        }
    }

    /// <summary>
    /// Takes the next copy in turn, places and activates it; a thrown grenade gets its target.
    /// </summary>
    public void ReuseObject(GameObject prefab, Vector3 position, Quaternion rotation, Vector3 target = default(Vector3))
    {
        Queue<GameObject> pool;
        if (!poolDictionary.TryGetValue(prefab.GetInstanceID(), out pool)) return;

        GameObject objectToReuse = pool.Dequeue();
        pool.Enqueue(objectToReuse);

        objectToReuse.transform.position = position;
        objectToReuse.transform.rotation = rotation;
        objectToReuse.SetActive(true);

        AmmoController ammo = objectToReuse.GetComponent<AmmoController>();
        if (ammo != null) ammo.OnObjectReuse();

        Grenade grenade = objectToReuse.GetComponent<Grenade>();
        if (grenade != null) grenade.OnThrow(target);

        GrenadeRG6 grenadeRG6 = objectToReuse.GetComponent<GrenadeRG6>();
        if (grenadeRG6 != null) grenadeRG6.OnThrow(target);
    }
}
