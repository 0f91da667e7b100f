/*
 * Keeps pooled visual effects alive. CreateEffect makes sure a pool exists, takes an object from
 * it, attaches and sets up an EffectHandler, parents it and tracks it. Each update ticks every
 * tracked effect and sends removed ones back to the pool. OnStart must run first so that effects
 * have a parent transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectSystem : Aspect, IStart, IUpdate
{
    private List<EffectHandler> m_effectList = new List<EffectHandler>();
    private Transform m_effectParent;

    public void OnStart()
    {
        if (m_effectParent == null)
        {
            m_effectParent = new GameObject("Effect Parent").transform;
            m_effectParent.position = Vector3.zero;
        }
    }

    public void OnUpdate(float deltaTime)
    {
        for (int i = 0; i < m_effectList.Count; i++)
        {
            EffectHandler effect = m_effectList[i];
            // Swap-remove: the last effect moves into slot i and i is decremented, so the moved
            // effect is checked in this same pass, and list order is not kept.
            if (effect.IsRemoved)
            {
                PoolManager.Enqueue(effect.GetComponent<Poolable>());
                m_effectList[i] = m_effectList[m_effectList.Count - 1];
                m_effectList.RemoveAt(m_effectList.Count - 1);
                i--;
                continue;
            }
            effect.OnUpdate();
        }
    }

    public EffectHandler NewEffect(string path, Vector3 pos, Quaternion rota)
    {
        var effect = CreateEffect(path);
        effect.transform.position = pos;
        effect.transform.rotation = rota;
        return effect;
    }

    /// <summary>
    /// Places the effect at the object's current position and rotation without parenting it to the
    /// object.
    /// </summary>
    public EffectHandler NewEffect(string path, GameObject obj)
    {
        return NewEffect(path, obj.transform.position, obj.transform.rotation);
    }

    // 创建特效
    private EffectHandler CreateEffect(string effectName)
    {
        // Registers the pool on first use of this name, so Dequeue below has an entry to draw
        // from.
        Container.GetAspect<PoolSystem>().CheckPool(effectName);
        GameObject effectObj = PoolManager.Dequeue(effectName).gameObject;
        EffectHandler handler = effectObj.GetComponent<EffectHandler>();

        // Prefabs without an EffectHandler get one with a default 1.5 lifetime, and the name is
        // logged.
        if (handler == null)
        {
            handler = effectObj.AddComponent<EffectHandler>();
            handler.Life = 1.5f;
            Debug.Log(effectName);
        }
        handler.gameObject.SetActive(true);
        // All effects live under the shared effect parent, and scale is reset because pooled
        // objects may return altered.
        handler.transform.SetParent(m_effectParent);
        handler.transform.localScale = Vector3.one;
        handler.Setup();
        m_effectList.Add(handler);
        return handler;
    }
}
