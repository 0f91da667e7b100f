/*
 * Holds the skills and buffs of one role and passes the per-frame and battle-phase calls on to
 * them. The constructor builds the required normal attack, plus an optional power skill and
 * optional ';'-separated extra skills from the role config, where "0" means none. Buffs are added
 * with no duplicate check and are dropped only by Update once marked removed.
 */
using System.Collections.Generic;

/// <summary>
/// 角色技能组
/// </summary>
public class SkillGroup
{
    /// <summary>
    /// 角色
    /// </summary>
    private Role Role { get; }

    /// <summary>
    /// 普通攻击
    /// </summary>
    public BaseSkill Attack { get; }

    /// <summary>
    /// 必杀技
    /// </summary>
    public BaseSkill Power { get; }

    /// <summary>
    /// 技能
    /// </summary>
    protected List<BaseSkill> m_skills;
    /// <summary>
    /// 动态技能
    /// </summary>
    protected List<BaseSkill> m_dynamicSkills;
    /// <summary>
    /// 状态
    /// </summary>
    protected List<BaseBuff> m_buffs;

    /// <summary>
    /// 构造
    /// </summary>
    public SkillGroup(Role role)
    {
        Role = role;

        m_dynamicSkills = new List<BaseSkill>();
        m_skills = new List<BaseSkill>();
        m_buffs = new List<BaseBuff>();

        ///普通攻击 
        Config attackConfig = Singleton<GameCenter>.Instance.GetConfig("skill", role.Config.GetData("AttackSkill"));
        // Attack has no "0" check, so each role config needs a valid AttackSkill.
        Attack = BaseSkill.CreateSkill(attackConfig.Id);
        Attack.InitSkill(role, attackConfig);

        ///必杀技 
        string powerSkillName = role.Config.GetData("PowerSkill");
        if (powerSkillName != "0")
        {
            Config powerSkillConfig = Singleton<GameCenter>.Instance.GetConfig("skill", powerSkillName);
            Power = BaseSkill.CreateSkill(powerSkillName);
            Power.InitSkill(role, powerSkillConfig);
        }

        ///其他技能 
        string skillName = role.Config.GetData("Skill");
        if (skillName != "0")
        {
            string[] skills = skillName.Split(';');
            for (int i = 0; i < skills.Length; ++i)
            {
                Config skillConfig = Singleton<GameCenter>.Instance.GetConfig("skill", skills[i]);
                BaseSkill skill = BaseSkill.CreateSkill(skills[i]);
                skill.InitSkill(role, skillConfig);
                m_skills.Add(skill);
            }
        }
    }

    /// <summary>
    /// 战斗开始
    /// </summary>
    public void OnBattleStart()
    {
        // Attack and the dynamic skills get no OnBattleInit call; only Power and the extra skills
        // do.
        Power?.OnBattleInit();
        for (int i = 0; i < m_skills.Count; i++)
        {
            m_skills[i].OnBattleInit();
        }
    }

    /// <summary>
    /// 清空技能组
    /// </summary>
    public void Clear()
    {
        Attack.OnSkillClear();
        Power?.OnSkillClear();
        for (int i = 0; i < m_skills.Count; i++)
        {
            m_skills[i].OnSkillClear();
        }
        for (int i = 0; i < m_dynamicSkills.Count; i++)
        {
            m_dynamicSkills[i].OnSkillClear();
        }
        m_dynamicSkills.Clear();
        // Buffs stay in the list after Clear, which in BaseBuff marks them removed; the next
        // Update drops them.
        for (int i = 0; i < m_buffs.Count; i++) 
        {
            m_buffs[i].Clear();
        }
    }

    public bool ContainsSkill(string id)
    {
        // Searches only the extra skills, not Attack, Power or the dynamic skills.
        for (int i = 0; i < m_skills.Count; i++)
        {
            if (m_skills[i].Id == id)
            {
                return true;
            }
        }
        return false;
    }

    public bool ContainsSkillDynamic(string id)
    {
        for (int i = 0; i < m_dynamicSkills.Count; i++)
        {
            if (m_dynamicSkills[i].Id == id)
            {
                return true;
            }
        }
        return false;
    }

    public BaseSkill GetSkillDynamic(string className)
    {
        for (int i = 0; i < m_dynamicSkills.Count; i++)
        {
            // Matched by the config's Class name rather than Id; the first match is returned.
            if (m_dynamicSkills[i].Config.GetData("Class") == className)
            {
                return m_dynamicSkills[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 通过类型获取状态
    /// </summary>
    public BaseBuff GetBuffByClass(string className)
    {
        for (int i = 0; i < m_buffs.Count; i++)
        {
            // Removed buffs can still be returned here, unlike in GetBuffByGroup.
            if (m_buffs[i].Config.GetData("Class") == className)
            {
                return m_buffs[i];
            }
        }
        return null;
    }

    public BaseBuff GetBuffByGroup(string group)
    {
        for (int i = 0; i < m_buffs.Count; i++)
        {
            if (!m_buffs[i].IsRemoved && m_buffs[i].Config.GetData("Group") == group)
            {
                return m_buffs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 添加状态
    /// </summary>
    public void AddBuff(BaseBuff buff)
    {
        m_buffs.Add(buff);
    }

    /// <summary>
    /// 查找某状态
    /// </summary>
    public bool ContainsBuff(string id)
    {
        for (int i = 0; i < m_buffs.Count; i++)
        {
            if (m_buffs[i].ID == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 刷新技能
    /// </summary>
    public void Update()
    {
        Attack.Update();
        Power?.Update();
        for (int i = 0; i < m_skills.Count; i++)
        {
            m_skills[i].Update();
        }
        for (int i = 0; i < m_dynamicSkills.Count; i++)
        {
            m_dynamicSkills[i].Update();
        }
        // Removal moves the last buff into slot i and shrinks the list, and i-- makes the moved
        // buff get checked next. For example, A, B, C with A removed becomes C, B, and C is
        // handled in the same pass. Buff order is not kept, and a buff marked removed during its
        // own Update is dropped on the following call.
        for (int i = 0; i < m_buffs.Count; i++) 
        {
            if (m_buffs[i].IsRemoved)
            {
                m_buffs[i--] = m_buffs[m_buffs.Count - 1];
                m_buffs.RemoveAt(m_buffs.Count-1);
                continue;
            }
            m_buffs[i].Update();
        }
    }
}
