/*
 * Moves a projectile toward a possibly moving target in an arc. Each frame it steps along the
 * direction to the target at Speed, then overwrites the vertical part: it decays from ThrowPower
 * toward zero while the remaining time exceeds the elapsed time, then grows toward -ThrowPower.
 * Height is never allowed below the target's aim point. Within 0.3 units horizontally it runs
 * Action and clears; a lost Target clears without running Action.
 */
using Battle.Projectile;
using System;
using UnityEngine;

public class RangePrj : PrjHandlerBase
{
    public Transform Target { get; set; }
    public float Speed { get; set; }
    public float ThrowPower { get; set; } = 10;

    public override void Update()
    {
        // 累计发射时间
        m_liftTime += Time.deltaTime;
        if (Target == null)
        {
            Clear();
            return;
        }
        // 目标定位不变
        Vector3 targetPos = Target.position + new Vector3(0, 0.5f, 0);
        // 发射口到目标点的距离
        Vector3 diff = targetPos - Projectile.position;
        // 平面距离
        float distance = Mathf.Sqrt(diff.x * diff.x + diff.z * diff.z);
        if (distance <= 0.3f)
        {
            Action.Invoke();
            Clear();
            return;
        }
        // 预计投射时间
        m_remainTime = distance / Speed;
        // 初始化引用时间
        if (m_perposeTime <= 0)
        {
            // Fixed on the first frame as the curve's reference: distance 6 at Speed 3 gives 2
            // seconds.
            m_perposeTime = m_remainTime;
        }
        // 水平位移因子
        Vector3 deltaHor = diff.normalized * Speed * Time.deltaTime;
        // 垂直位移因子
        if (m_remainTime > m_liftTime)
        {
            deltaHor.y = Mathf.Lerp(ThrowPower, 0, Smooth(m_liftTime * 2 / m_perposeTime)) * Time.deltaTime;
        }
        else
        {
            deltaHor.y = Mathf.Lerp(0, -ThrowPower, 1 - Smooth(m_remainTime * 2 / m_perposeTime)) * Time.deltaTime;
        }
        // 施加位移
        Projectile.position += deltaHor;
        // 高度兜底
        if (Projectile.position.y < targetPos.y)
        {
            Projectile.position = new Vector3(Projectile.position.x, targetPos.y, Projectile.position.z);
        }
        // 朝向
        if (deltaHor.sqrMagnitude > 0.01f)
        {
            Projectile.forward = deltaHor.normalized;
        }
    }
    private static float Smooth(float t)
    {
        return Mathf.Sqrt(Mathf.Clamp01(t));
    }
}
