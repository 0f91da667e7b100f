/*
 * Spawns pooled projectile objects and drives their handlers each frame. AddProjectile creates a
 * RangePrj or DelayPrj handler, dequeues its object under Node_Projectile and places it. OnUpdate
 * then calls Update on each live handler and returns removed ones to the pool. OnStart creates
 * Node_Projectile when none is assigned.
 */
using Battle.Projectile;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileSystem : Aspect, IStart, IUpdate
{
    public Transform Node_Projectile;

    protected List<PrjHandlerBase> m_projectileList = new List<PrjHandlerBase>();

    public void OnStart()
    {
        if (Node_Projectile == null)
        {
            Node_Projectile = new GameObject("Skill Parent").transform;
            Node_Projectile.position = Vector3.zero;
        }
    }

    public void OnUpdate(float deltaTime)
    {
        for (int i = 0; i < m_projectileList.Count; i++)
        {
            PrjHandlerBase projectile = m_projectileList[i];
            // Same swap-and-pop removal as the UI lists: order is not kept, and i-- revisits the
            // handler that was moved into this slot.
            if (projectile.IsRemoved)
            {
                PoolManager.Enqueue(projectile.Projectile.GetComponent<Poolable>());
                m_projectileList[i] = m_projectileList[m_projectileList.Count - 1];
                m_projectileList.RemoveAt(m_projectileList.Count - 1);
                i--;
            }
            else
            {
                projectile.Update();
            }
        }
    }

    //清除飞行中的道具：重新开始时它们的目标已离场
    public void ClearProjectiles()
    {
        foreach (PrjHandlerBase projectile in m_projectileList)
        {
            // Handlers are not taken out of the list here; only OnUpdate removes entries, once
            // IsRemoved is true.
            projectile.Clear();
        }
    }

    public PrjHandlerBase AddProjectile(ePrjType ePrj, string prjName, Vector3 pos, Quaternion rota)
    {
        PrjHandlerBase projectile = CreateProjectile(ePrj, prjName);
        projectile.Projectile.position = pos;
        projectile.Projectile.rotation = rota;

        return projectile;
    }

    public PrjHandlerBase AddProjectile(ePrjType ePrj, string prjName, Transform node)
    {
        // Uses the node's position and rotation as they are at the moment of the call.
        return AddProjectile(ePrj, prjName, node.position, node.rotation);
    }

    private PrjHandlerBase CreateProjectile(ePrjType type, string resourceName)
    {
        PrjHandlerBase projectile;
        // Any type other than RangePrj or DelayPrj throws before a pooled object is taken.
        switch (type)
        {
            case ePrjType.RangePrj:
                projectile = new RangePrj();
                break;
            case ePrjType.DelayPrj:
                projectile = new DelayPrj();
                break;
            default:
                throw new System.Exception("未指定飞行道具类型");
        }

        // Take an instance from the pool
        Container.GetAspect<PoolSystem>().CheckPool(resourceName);
        Poolable clone = PoolManager.Dequeue(resourceName);
        GameObject go = clone.gameObject;
        go.SetActive(true);
        go.transform.SetParent(Node_Projectile);
        go.transform.localScale = Vector3.one;

        // Links handler and object; OnUpdate uses this transform to find the Poolable when the
        // handler is removed.
        projectile.Projectile = go.transform;

        m_projectileList.Add(projectile);

        return projectile;
    }
}
