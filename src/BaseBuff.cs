/*
 * Base for timed status effects on a role. CreateBuff builds the subclass named by the buff
 * config's Class entry and attaches the config. InitBuff must follow, since it reads that config
 * to bind the role, read Life and Level, and possibly attach an effect that follows the role's
 * model one unit above it. Update counts Life down and calls Clear on expiry; Clear only marks the
 * buff and its effect as removed, leaving the owner to drop them.
 */
using UnityEngine;

/// <summary>
/// 状态基类
/// </summary>
public class BaseBuff
{
    /// <summary>
    /// 存活时间
    /// </summary>
    private float Life;

    /// <summary>
    /// 特效物体
    /// </summary>
    private GameObject VFX;

    /// <summary>
    /// ID
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// 配置
    /// </summary>
    public Config Config { get; set; }

    /// <summary>
    /// 角色
    /// </summary>
    public Role Role { get; set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    /// 删去
    /// </summary>
    public bool IsRemoved { get; protected set; }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void InitBuff(Role role)
    {
        Role = role;
        // A Life of zero or less is never counted down by Update, so such a buff lasts until Clear
        // is called.
        Life = float.Parse(Config.GetData("Life"));
        Level = int.Parse(Config.GetData("Level"));

        string vfxConfig = Config.GetData("VFX");
        // Both an empty entry and "0" mean no visual effect.
        if (vfxConfig != "" && vfxConfig != "0")
        {
            ///角色头顶添加
            var effectHandler = (EffectHandler_Follow)BattleMono.GetSystem<EffectSystem>().NewEffect(vfxConfig, role.Model.transform.position + new Vector3(0,1,0), role.Model.transform.rotation);
            VFX = effectHandler.gameObject;
            effectHandler.Node = role.Model.transform;
        }
        IsRemoved = false;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public virtual void Update()
    {
        if (Life > 0)
        {
            Life -= Time.deltaTime;
            if (Life <= 0)
            {
                Clear();
            }
        }
    }

    /// <summary>
    /// 清空状态
    /// </summary>
    public virtual void Clear()
    {
        if (VFX != null)
        {
            VFX.GetComponent<EffectHandler>().IsRemoved = true;
        }
        IsRemoved = true;
    }

    /// <summary>
    /// 重置时间
    /// </summary>
    public void ResetTime() 
    {
        // Restarts the countdown from the configured Life without re-running InitBuff, so no
        // second effect is spawned.
        Life = float.Parse(Config.GetData("Life"));
    }

    /// <summary>
    /// 构建状态
    /// </summary>
    public static BaseBuff CreateBuff(string id)
    {
        Config config = Singleton<GameCenter>.Instance.GetConfig("buff", id);
        // Class must name a BaseBuff subtype with a parameterless constructor. Type.GetType yields
        // null for an unknown name, and Activator then throws.
        BaseBuff buff = (BaseBuff)System.Activator.CreateInstance(System.Type.GetType(config.GetData("Class")));
        buff.ID = id;
        buff.Config = config;
        return buff;
    }
}
