/*
 * Holds a pool key and flag per object, plus per-pool prefab, maxCount and queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Poolable : MonoBehaviour {
    public string key;
    public bool isPooled;

}

public class PoolData {
    public GameObject prefab;
    public int maxCount;
    public Queue<Poolable> pool;
}
