/*
 * Base for role skills driven by a skill config row. CreateSkill only instantiates the subclass
 * named by the config's Class entry. InitSkill must follow to bind the role and config, because
 * most other members read Config or Role. GetTarget picks targets from the TargetType and
 * TargetSelect entries, PlusDamage scales damage by the role's attack, and the effect and audio
 * helpers treat "0" as none. Update only ticks CoolDown down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能基类
/// </summary>
public class BaseSkill
{
    /// <summary>
    /// 配置ID
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// 类型
    /// </summary>
    public SkillType SkillType { get; set; }

    /// <summary>
    /// 角色
    /// </summary>
    public Role Role { get; set; }

    /// <summary>
    /// CD
    /// </summary>
    public float CoolDown { get; set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    /// 配置
    /// </summary>
    public Config Config { get; set; }

    /// <summary>
    /// 开始
    /// </summary>
    public Action ActionStart;
    /// <summary>
    /// 判定
    /// </summary>
    public Action ActionActive;

    /// <summary>
    /// 数值索引表
    /// </summary>
    protected string[] Values { get { return Config.GetData("Values").Split(';'); } }

    /// <summary>
    /// 初始化技能
    /// </summary>
    public virtual void InitSkill(Role role, Config config) 
    {
        Role = role;
        Config = config;
        Id = config.GetCfgId();
        // Config levels start at 1 while Level is zero-based, so a configured 1 becomes 0.
        Level = int.Parse(config.GetData("Level")) - 1;
    }

    /// <summary>
    /// 战斗开始--中途加入的获取不到开始了
    /// </summary>
    public virtual void OnBattleInit() { }

    /// <summary>
    /// 技能开始
    /// </summary>
    public virtual void OnSkillStart() { }

    /// <summary>
    /// 技能判定点
    /// </summary>
    public virtual void OnSkillActive() 
    {
        // Only the value "0" skips the cast effect or the cast sound.
        string castVfx = Config.GetData("CallVFX");
        if (castVfx != "0")
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect(castVfx, Role.Model);
        }
        string castVoice = Config.GetData("CallAudio");
        if (castVoice != "0")
        {
            Singleton<AudioManager>.Instance.PlayOnceSingle(castVoice, 0.2f);
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public virtual void Update() 
    {
        // CoolDown stops being reduced once it is at or below zero, so it can end slightly
        // negative: 0.01 minus a 0.016 frame leaves -0.006.
        if (CoolDown > 0) 
        {
            CoolDown -= Time.deltaTime;
        }
    }

    /// <summary>
    /// 清空
    /// </summary>
    public virtual void OnSkillClear() { }

    /// <summary>
    /// 获取攻击目标
    /// </summary>
    /// <returns></returns>
    protected List<Role> GetTarget()
    {
        List<Role> target = new List<Role>();

        // TargetType holds the integer value of SkillTargetType; an unlisted value throws in the
        // default case.
        SkillTargetType type = (SkillTargetType)int.Parse(Config.GetData("TargetType"));
        switch (type)
        {
            ///self
            case SkillTargetType.self:
                target.Add(Role);
                break;

            ///尝试获取单个目标
            case SkillTargetType.target:
                // The role's current target is added without the null and Dead checks used by the
                // camp cases.
                target.Add(Role.PropertyGroup.Target);
                break;

            ///根据敌友阵营获取
            case SkillTargetType.enemy:
                {
                    // Roles in the Dead state are left out.
                    List<Role> roles = Singleton<BattleCenter>.Instance.GetTargetRoles(Role.Camp);
                    for (int i = 0; i < roles.Count; i++)
                    {
                        if (roles[i].CurrentState == eActionState.Dead)
                        {
                            continue;
                        }
                        target.Add(roles[i]);
                    }
                    break;
                }

            case SkillTargetType.friend:
                {
                    // Both null slots and dead roles are skipped.
                    List<Role> roles = Singleton<BattleCenter>.Instance.GetFriendRoles(Role.Camp);
                    for (int i = 0; i < roles.Count; i++)
                    {
                        if (roles[i] == null)
                        {
                            continue;
                        }
                        if (roles[i].CurrentState == eActionState.Dead)
                        {
                            continue;
                        }
                        target.Add(roles[i]);
                    }
                    break;
                }

            default:
                throw new Exception("错误的目标选取:" + type);
        }


        // TargetSelect is ';'-separated. Its first part is the TargetSelectType as an integer; for
        // random, closest and farest, the second part is a target count.
        string[] selects = Config.GetData("TargetSelect").Split(';');
        TargetSelectType selectType = (TargetSelectType)int.Parse(selects[0]);
        switch (selectType)
        {
            case TargetSelectType.random:///随机
                {
                    // Each pick is removed from the pool so no role repeats, which is why a count
                    // above the pool size throws up front. For example, a pool of 4 with count 2
                    // yields 2 distinct random roles.
                    int count = int.Parse(selects[1]);
                    if (count > target.Count)
                    {
                        throw new Exception("随机数冲突" + Config.Id);
                    }
                    List<Role> randomRole = new List<Role>();
                    for (int i = 0; i < count; i++)
                    {
                        Role random = target[UnityEngine.Random.Range(0, target.Count)];
                        randomRole.Add(random);
                        target.Remove(random);
                    }
                    target = randomRole;
                    break;
                }

            case TargetSelectType.closest:///最进
                {
                    int count = int.Parse(selects[1]);
                    // Trims only when there are more candidates than count. A bubble sort orders
                    // them nearest first by model distance, then the first count are kept. With
                    // count at or above the pool size, all candidates stay in their original
                    // order. Distances 5, 2, 8 with count 1 sort to 2, 5, 8 and keep the role at
                    // 2.
                    if (count < target.Count)
                    {
                        for (int pass = 0; pass < target.Count - 1; pass++)
                        {
                            for (int i = 0; i < target.Count - 1 - pass; i++)
                            {
                                float curDis = (target[i].Model.transform.position - Role.Model.transform.position).magnitude;
                                float nextDis = (target[i + 1].Model.transform.position - Role.Model.transform.position).magnitude;
                                if (curDis > nextDis)
                                {
                                    Role last = target[i]; 
                                    target[i] = target[i + 1];
                                    target[i + 1] = last;
                                }
                            }
                        }
                        List<Role> newRoles = new List<Role>();
                        for (int i = 0; i < count; i++)
                        {
                            newRoles.Add(target[i]);
                        }
                        target = newRoles;
                    }
                }
                break;

            case TargetSelectType.farest:///最远
                {
                    int count = int.Parse(selects[1]);
                    // Same as closest but sorted farthest first, so distances 5, 2, 8 with count 1
                    // keep the role at 8.
                    if (count < target.Count)
                    {
                        for (int pass = 0; pass < target.Count - 1; pass++)
                        {
                            for (int i = 0; i < target.Count - 1 - pass; i++)
                            {
                                float curDis = (target[i].Model.transform.position - Role.Model.transform.position).magnitude;
                                float nextDis = (target[i + 1].Model.transform.position - Role.Model.transform.position).magnitude;
                                if (curDis < nextDis)
                                {
                                    var last = target[i];
                                    target[i] = target[i + 1];
                                    target[i + 1] = last;
                                }
                            }
                        }
                        List<Role> newRoles = new List<Role>();
                        for (int i = 0; i < count; i++)
                        {
                            newRoles.Add(target[i]);
                        }
                        target = newRoles;
                    }
                    break;
                }

            // Any other select mode keeps every candidate from the first stage.
            default:
                break;
        }
        return target;
    }

    /// <summary>
    /// 增幅--不要赋给Role.Damage中间量
    /// </summary>
    protected float PlusDamage(float dmg, float rate)
    {
        // Adds Attack, scaled by (1 + AttackPerc) and rate, to the base damage. For example, dmg
        // 10, Attack 50, AttackPerc 0.2 and rate 1.5 give 10 + 50 x 1.2 x 1.5 = 100.
        return dmg + Role.GetProperty(PropertyType.Attack) * (1f + Role.GetProperty(PropertyType.AttackPerc)) * rate;
    }

    /// <summary>
    /// 命中VFX
    /// </summary>
    protected string HitVFX { get { return Config.GetData("HitVFX"); } }
    /// <summary>
    /// 释放VFX
    /// </summary>
    protected string CallVFX { get { return Config.GetData("CallVFX"); } }

    /// <summary>
    /// 命中语音
    /// </summary>
    protected void HitVoice() 
    {
        string hitVoice = Config.GetData("HitAudio");
        // The config value "0" means no hit sound; the cast sound below follows the same rule.
        if (hitVoice == "0")
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlayOnceSingle(hitVoice, 0.2f);
    }

    /// <summary>
    /// 释放语音
    /// </summary>
    protected void CallVoice()
    {
        string callVoice = Config.GetData("CallAudio");
        if (callVoice == "0")
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlayOnceSingle(callVoice, 0.2f);
    }

    /// <summary>
    /// 构建技能
    /// </summary>
    public static BaseSkill CreateSkill(string id)
    {
        Config skillConfig = Singleton<GameCenter>.Instance.GetConfig("skill", id);
        // Unlike CreateBuff, nothing else is set here: Id, Role, Config and Level stay unset until
        // InitSkill runs.
        BaseSkill skill = (BaseSkill)Activator.CreateInstance(Type.GetType(skillConfig.GetData("Class")));
        return skill;
    }
}
