/*
 * Keeps a unit's stats in two dictionaries: Propertys holds config-derived values plus applied
 * modifiers, and DynamicPropertys holds current values such as Health and Power that change in
 * combat. ResetPropertys rebuilds both from built-in defaults and the Config. AddPropertyDynamic
 * caps a current value at its Propertys counterpart, and RemovePropertyDynamic floors it at zero.
 * Each dynamic change then notifies the FloatDelegate registered for that type through
 * ReceiveMessage. Target, TargetRange and IsDead are plain state that other code reads and writes.
 */
using System.Collections.Generic;
/// <summary>
/// 属性组
/// </summary>
public class PropertyGroup
{
    /// <summary>
    /// 角色属性
    /// </summary>
    public Dictionary<PropertyType, float> Propertys { get; private set; }
    /// <summary>
    /// 角色动态属性
    /// </summary>
    public Dictionary<PropertyType, float> DynamicPropertys { get; private set; }
    /// <summary>
    /// 角色目标
    /// </summary>
    public Role Target { get; set; }
    /// <summary>
    /// 自身距离目标的范围
    /// </summary>
    public float TargetRange { get; set; }
    /// <summary>
    /// One multicast delegate per type; removing the last handler in RemoveMessage leaves a null
    /// entry, which the ?.Invoke calls tolerate.
    /// </summary>
    public Dictionary<PropertyType, FloatDelegate> OnDynamicPropertyChanges;
    public bool IsDead;
    private Config Config;

    public PropertyGroup(Config cfg)
    {
        Config = cfg;
        ResetPropertys();
        IsDead = false;
        OnDynamicPropertyChanges = new Dictionary<PropertyType, FloatDelegate>();
    }
    /// <summary>
    /// Adds the config value on top of any default already present, so Critical with default 0 and
    /// config 5 ends at 5; float.Parse throws on non-numeric config text.
    /// </summary>
    private void SetProperty(PropertyType etype)
    {
        if (Propertys.ContainsKey(etype))
        {
            Propertys[etype] += float.Parse(Config.GetData(etype.ToString()));
        }
        else
        {
            Propertys[etype] = float.Parse(Config.GetData(etype.ToString()));
        }
    }

    /// <summary>
    /// 增加属性
    /// </summary>
    /// <param name="propertyType"></param>
    /// <param name="num"></param>
    public float AddProperty(PropertyType propertyType, float num)
    {
        if (Propertys.ContainsKey(propertyType))
        {
            Propertys[propertyType] += num;
        }
        else
        {
            Propertys[propertyType] = num;
        }
        return Propertys[propertyType];
    }
    /// <summary>
    /// 重置属性
    /// </summary>
    public void ResetPropertys()
    {
        // Defaults are seeded first so SetProperty adds config values to them; Power, PowerReg,
        // Volume, HealthReg, AttackPerc and mAttackPerc are never read from the config.
        Propertys = new Dictionary<PropertyType, float>()
        {
            //执照卡表设定
            { PropertyType.Health,0 },
            { PropertyType.HealthReg,0 },
            { PropertyType.Power,100},
            { PropertyType.PowerReg,15},
            { PropertyType.Volume,1},
            { PropertyType.AttackPerc,0},
            { PropertyType.mAttackPerc,0},
            { PropertyType.Critical,0},
            { PropertyType.CriticalDamage,0},
            { PropertyType.Dodge,0},
        };
        SetProperty(PropertyType.Health);
        SetProperty(PropertyType.AttackRange);
        SetProperty(PropertyType.MoveSpeed);
        SetProperty(PropertyType.WarnRange);
        SetProperty(PropertyType.AttackSpeed);
        SetProperty(PropertyType.Attack);
        SetProperty(PropertyType.Armor);
        SetProperty(PropertyType.mAttack);
        SetProperty(PropertyType.mArmor);
        SetProperty(PropertyType.Critical);
        SetProperty(PropertyType.CriticalDamage);
        SetProperty(PropertyType.Dodge);
        // Built after the SetProperty calls so current Health starts at the full config-derived
        // Health; Power starts empty and fills up to its cap of 100.
        DynamicPropertys = new Dictionary<PropertyType, float>()
        {
            { PropertyType.Health,Propertys[PropertyType.Health]},
            { PropertyType.Power,0},
        };
    }

    public void ResetDynamicPropertys()
    {
        // Keys are copied first so the loop can write to DynamicPropertys without changing the
        // collection it enumerates.
        List<PropertyType> ks = new List<PropertyType>();
        foreach (var k in DynamicPropertys.Keys)
        {
            ks.Add(k);
        }
        for (int i = 0; i < ks.Count; i++)
        {
            // Writes go straight into the dictionary, so no OnDynamicPropertyChanges listener is
            // notified by this reset.
            DynamicPropertys[ks[i]] = Propertys[ks[i]];
        }
        DynamicPropertys[PropertyType.Power] = 0;
        IsDead = false;
    }
    /// <summary>
    /// 减少属性
    /// </summary>
    /// <param name="propertyType"></param>
    /// <param name="num"></param>
    public float RemoveProperty(PropertyType propertyType, float num)
    {
        // Unlike the dynamic version there is no floor; a missing type is stored as -num.
        if (Propertys.ContainsKey(propertyType))
        {
            Propertys[propertyType] -= num;
        }
        else
        {
            Propertys[propertyType] = -num;
        }
        return Propertys[propertyType];
    }

    /// <summary>
    /// 增加属性动态值
    /// </summary>
    /// <param name="propertyType"></param>
    /// <param name="num"></param>
    public float AddPropertyDynamic(PropertyType propertyType, float num)
    {
        if (DynamicPropertys.ContainsKey(propertyType))
        {
            DynamicPropertys[propertyType] += num;
        }
        else
        {
            DynamicPropertys[propertyType] = num;
        }
        // Cap at the Propertys value: max Health 200, current 180, heal 50 gives 230, stored as
        // 200; the type must exist in Propertys or this read throws.
        if (DynamicPropertys[propertyType] > Propertys[propertyType])
        {
            DynamicPropertys[propertyType] = Propertys[propertyType];
        }
        if (OnDynamicPropertyChanges.ContainsKey(propertyType))
        {
            OnDynamicPropertyChanges[propertyType]?.Invoke(DynamicPropertys[propertyType]);
        }
        return DynamicPropertys[propertyType];
    }
    /// <summary>
    /// 减少属性动态值
    /// </summary>
    /// <param name="propertyType"></param>
    /// <param name="num"></param>
    public float RemovePropertyDynamic(PropertyType propertyType, float num)
    {
        if (DynamicPropertys.ContainsKey(propertyType))
        {
            DynamicPropertys[propertyType] -= num;
        }
        else
        {
            // A missing key starts at 0 instead of going negative; with current 30 and damage 50
            // the result -20 is floored to 0 below.
            DynamicPropertys[propertyType] = 0;
        }
        if (DynamicPropertys[propertyType] < 0)
        {
            DynamicPropertys[propertyType] = 0;
        }
        // Listeners run after clamping, so they always receive the stored value.
        if (OnDynamicPropertyChanges.ContainsKey(propertyType))
        {
            OnDynamicPropertyChanges[propertyType]?.Invoke(DynamicPropertys[propertyType]);
        }
        return DynamicPropertys[propertyType];
    }

    /// <summary>
    /// 移除回调
    /// </summary>
    /// <param name="e"></param>
    /// <param name="f"></param>
    public void RemoveMessage(PropertyType e, FloatDelegate f)
    {
        if (OnDynamicPropertyChanges.ContainsKey(e))
        {
            OnDynamicPropertyChanges[e] -= f;
        }
    }
    /// <summary>
    /// 接受回调
    /// </summary>
    /// <param name="e"></param>
    /// <param name="f"></param>
    public void ReceiveMessage(PropertyType e, FloatDelegate f)
    {
        if (OnDynamicPropertyChanges.ContainsKey(e))
        {
            OnDynamicPropertyChanges[e] += f;
        }
        else
        {
            OnDynamicPropertyChanges[e] = f;
        }
    }
}
