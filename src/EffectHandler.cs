using UnityEngine;

/// <summary>
/// 特效句柄
/// </summary>
public class EffectHandler : MonoBehaviour
{
    /// <summary>
    /// 存活时间
    /// </summary>
    public float Life;

    /// <summary>
    /// 是否有粒子组件
    /// </summary>
    protected bool m_hasParticle = true;

    /// <summary>
    /// 存活时间
    /// </summary>
    protected float m_lifeTime;

    /// <summary>
    ///  是否移除
    /// </summary>
    protected bool m_isRemoved;

    /// <summary>
    /// 自身的粒子系统
    /// </summary>
    protected ParticleSystem m_particleSystem;

    /// <summary>
    /// 移除
    /// </summary>
    public bool IsRemoved { get { return m_isRemoved; } set { m_isRemoved = value; } }

    /// <summary>
    /// 设置特效句柄
    /// </summary>
    public virtual void Setup()
    {
        m_lifeTime = Life;
        m_isRemoved = false;
        if (m_hasParticle && m_particleSystem == null)
        {
            m_particleSystem = GetComponentInChildren<ParticleSystem>();
            m_hasParticle = m_particleSystem != null;
        }
        if (m_hasParticle)
        {
            m_particleSystem.Clear();
        }
    }

    /// <summary>
    /// OnUpdate
    /// </summary>
    public virtual void OnUpdate()
    {
        if (Life > 0)
        {
            m_lifeTime -= Time.deltaTime;
            if (m_lifeTime <= 0)
            {
                m_isRemoved = true;
            }
        }
    }
}
