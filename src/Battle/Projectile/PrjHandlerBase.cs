using System;
using UnityEngine;

namespace Battle.Projectile
{
    /// <summary>
    /// 投掷物逻辑处理器
    /// </summary>
    public abstract class PrjHandlerBase
    {
        /// <summary>
        /// 投掷物预制体实例
        /// </summary>
        public Transform Projectile;
        /// <summary>
        /// 到达目的地时调用的方法
        /// </summary>
        public Action Action;
        /// <summary>
        /// 是否已移除投掷物
        /// </summary>
        protected bool m_isRemoved;
        /// <summary>
        /// 已持续时间
        /// </summary>
        protected float m_liftTime;
        /// <summary>
        /// 剩余投射时间
        /// </summary>
        protected float m_remainTime;
        /// <summary>
        /// 预计投射时间（非变量）
        /// </summary>
        protected float m_perposeTime;
        /// <summary>
        /// 消失时播放的特效
        /// </summary>
        public string DestoryEffect;

        // 持续调用执行
        public abstract void Update();
        /// <summary>
        /// 表示对象是否已被移除的属性
        /// </summary>
        public bool IsRemoved
        {
            get { return m_isRemoved; }
        }

        // 清除
        public virtual void Clear()
        {
            m_liftTime = 0;
            m_perposeTime = 0;
            m_remainTime = 0;
            m_isRemoved = true;
            if (!string.IsNullOrEmpty(DestoryEffect))
            {
                BattleMono.GetSystem<EffectSystem>().NewEffect(DestoryEffect,Projectile.gameObject);
            }
        }
    }
}
