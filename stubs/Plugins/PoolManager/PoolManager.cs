// Stand-in for the PoolManager plugin (object pools by name): keeps despawned copies and hands them out again.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

/// <summary>
/// The pools by name. A scene places a pool under its name; here a pool is placed on first use of
/// its name, as that scene would have it.
/// </summary>
public class SpawnPoolsDict
{
    private readonly Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();

    public SpawnPool this[string poolName]
    {
        get
        {
            SpawnPool pool;
            if (!m_Pools.TryGetValue(poolName, out pool) || pool == null)
            {
                GameObject go = new GameObject(poolName);
                Object.DontDestroyOnLoad(go);
                pool = go.AddComponent<SpawnPool>();
                pool.poolName = poolName;
                m_Pools[poolName] = pool;
            }
            return pool;
        }
    }

    /// <summary>
    /// Destroys the pool and every instance it holds; false when no pool has the name.
    /// </summary>
    public bool Destroy(string poolName)
    {
        SpawnPool pool;
        if (!m_Pools.TryGetValue(poolName, out pool))
        {
            return false;
        }
        m_Pools.Remove(poolName);
        pool.PoolClear();
        Object.Destroy(pool.gameObject);
        return true;
    }
}

/// <summary>
/// One pool: Spawn gives an inactive copy of the prefab that was despawned before, or a new copy;
/// Despawn deactivates an instance and keeps it under the pool for the next Spawn.
/// </summary>
public class SpawnPool : MonoBehaviour
{
    public string poolName;

    private readonly Dictionary<Transform, Transform> m_PrefabOf = new Dictionary<Transform, Transform>();
    private readonly Dictionary<Transform, Queue<Transform>> m_Despawned = new Dictionary<Transform, Queue<Transform>>();

    public Transform Spawn(Transform prefab)
    {
        Queue<Transform> free;
        Transform instance = null;
        if (m_Despawned.TryGetValue(prefab, out free))
        {
            while (free.Count > 0 && instance == null)
            {
                instance = free.Dequeue();
            }
        }
        if (instance == null)
        {
            instance = Object.Instantiate(prefab);
            instance.parent = transform;
            m_PrefabOf[instance] = prefab;
        }
        instance.gameObject.SetActive(true);
        return instance;
    }

    public void Despawn(Transform instance)
    {
        Transform prefab;
        if (instance == null || !m_PrefabOf.TryGetValue(instance, out prefab))
        {
            return;
        }
        instance.gameObject.SetActive(false);
        Queue<Transform> free;
        if (!m_Despawned.TryGetValue(prefab, out free))
        {
            free = new Queue<Transform>();
            m_Despawned[prefab] = free;
        }
        if (!free.Contains(instance))
        {
            free.Enqueue(instance);
        }
    }

    /// <summary>
    /// Destroys every instance the pool made, spawned or not.
    /// </summary>
    public void PoolClear()
    {
        foreach (Transform instance in m_PrefabOf.Keys)
        {
            if (instance != null)
            {
                Object.Destroy(instance.gameObject);
            }
        }
        m_PrefabOf.Clear();
        m_Despawned.Clear();
    }
}
