/*
 * Lazily registers an object pool for each resource name the first time it is asked for, loading
 * its prefab synchronously.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolSystem : Aspect, IDestroy
{
    private HashSet<string> m_poolSet = new HashSet<string>();
    public void CheckPool(string resName)
    {
        // The set makes each name load and register only once; later calls do nothing.
        if(!m_poolSet.Contains(resName))
        {
            PoolManager.AddEntry(resName, ResourceManager.LoadPrefabSync(resName) as GameObject, 1, 100);
            m_poolSet.Add(resName);
        }
    }
    public void OnDestroy()
    {
    }
}
