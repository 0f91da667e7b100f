/*
 * Keeps static per-key queues of inactive instances so that GameObjects are reused rather than
 * instantiated each time. AddEntry registers a prefab and prefills its queue. Dequeue hands out a
 * pooled or new instance, Enqueue deactivates and parks an instance, and ClearEntry destroys the
 * queued instances and drops the key.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : Manager<PoolManager>
{
    static Dictionary<string, PoolData> pools = new Dictionary<string, PoolData>();

    static Transform m_poolTrans;

    public void InitializeManager(GameBase gameBase)
    {
        GameObject GObj = new GameObject("GameObject Pool Manager");
        GObj.transform.SetParent(gameBase.transform);

        //保存所有池化文件的地方
        m_poolTrans = GObj.transform;
    }

    public static void SetMaxCount(string key, int maxCount)
    {
        if (!pools.ContainsKey(key)) return;
        pools[key].maxCount = maxCount;
    }

    //新建一个池
    public static bool AddEntry(string key, GameObject prefab, int prepopulate, int maxCount = 100)
    {
        if (pools.ContainsKey(key)) return false;
        PoolData poolData = new PoolData();
        poolData.prefab = prefab;
        poolData.maxCount = maxCount;
        // Prefilled instances go through Enqueue, so they are deactivated and marked pooled. Any
        // beyond maxCount are destroyed.
        poolData.pool = new Queue<Poolable>(prepopulate);
        pools.Add(key, poolData);
        for (int i = 0; i < prepopulate; ++i)
        {
            Enqueue(CreateInstance(key, prefab));
        }
        return true;
    }

    public static void ClearEntry(string key)
    {
        if (!pools.ContainsKey(key)) return;
        PoolData pool = pools[key];
        while (pool.pool.Count > 0)
        {
            Poolable Obj = pool.pool.Dequeue();
            if (Obj != null)
            {
                Object.Destroy(Obj.gameObject);
            }
        }
        pools.Remove(key);
    }

    //回收一个对象
    public static void Enqueue(Poolable sender)
    {
        // Instances that are already pooled or have an unknown key are ignored. The isPooled flag
        // stops one instance from being queued twice.
        if (sender == null || sender.isPooled || !pools.ContainsKey(sender.key)) return;
        PoolData poolData = pools[sender.key];
        // A full pool destroys the returned object instead of growing. With maxCount 100, the
        // 101st return is destroyed.
        if (poolData.pool.Count >= poolData.maxCount)
        {
            Object.Destroy(sender.gameObject);
            return;
        }
        poolData.pool.Enqueue(sender);

        sender.isPooled = true;
        sender.transform.SetParent(m_poolTrans);
        sender.gameObject.SetActive(false);
    }

    //取出一个对象
    public static Poolable Dequeue(string key)
    {
        if (!pools.ContainsKey(key)) return null;
        PoolData poolData = pools[key];
        // A fresh instance is active and unparented, while a dequeued one is still inactive under
        // the pool root, so callers must handle both states.
        if (poolData.pool.Count == 0)
        {
            return CreateInstance(key, poolData.prefab);
        }
        Poolable Obj = poolData.pool.Dequeue();
        Obj.isPooled = false;
        return Obj;
    }

    private static Poolable CreateInstance(string key, GameObject prefab)
    {
        Poolable Obj = GameObject.Instantiate(prefab).AddComponent<Poolable>();
        Obj.key = key;
        return Obj;
    }
}
