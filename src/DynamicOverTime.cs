/*
 * Buff that applies its configured effect once per second while alive. With a Health key it deals
 * the value as damage with no attacker; otherwise it lowers the dynamic value of that property by
 * the value. The leftover fraction of each second is carried into the next.
 */
using UnityEngine;

/// <summary>
/// 持续技能
/// </summary>
public class DynamicOverTime : BaseBuff
{
    private Int2FloatPair m_data;

    private float m_count;

    public override void InitBuff(Role role)
    {
        base.InitBuff(role);
        m_data = new Int2FloatPair(Config.GetData("Values"));
    }

    public override void Update()
    {
        base.Update();
        m_count += Time.deltaTime;
        if (m_count >= 1)
        {
            m_count -= 1;
            PropertyType type = (PropertyType)m_data.key;
            if (type == PropertyType.Health)
            {
                Role.OnDamage(null, m_data.value, false);
                return;
            }
            Role.PropertyGroup.RemovePropertyDynamic(type, m_data.value);
        }
    }
}
