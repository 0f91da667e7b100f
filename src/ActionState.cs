/*
 * Base class for a role's behaviour states. Subclasses implement OnStart and may override Update,
 * OnExit and OnMsg, while the protected helpers read and write the owning role's property group.
 * CheckTarget refreshes Target and TargetRange, and CheckSkill and CheckAttack then use those
 * values to start a skill and switch the role to Attack, so CheckTarget should run before them in
 * the same tick. GetNearestEnemy is a separate nearest-by-distance lookup that does not touch the
 * property group.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ActionState
{
    protected eActionState state;
    protected Role role;
    public ActionState(Role role)
    {
        this.role = role;
    }
    public abstract void OnStart(params object[] p);
    public virtual void Update()
    {

    }
    public virtual void OnExit()
    {

    }

    public virtual void OnMsg(params object[] p)
    {
    }

    /// <summary>
    /// Keeps the current target unless a living enemy is strictly closer. TargetRange starts at the
    /// target's distance, or at WarnRange when there is no target, and each non-dead candidate
    /// nearer than that replaces it. Example: target at 5 and a candidate at 3 makes the candidate
    /// the target, with range 3.
    /// </summary>
    protected void CheckTarget()
    {
        //判断当前目标
        if (role.PropertyGroup.Target != null)
        {
            if (role.PropertyGroup.Target.PropertyGroup.IsDead)
            {
                // A dead target is dropped so that the WarnRange fallback below applies.
                role.PropertyGroup.Target = null;
            }
            else if (role.PropertyGroup.Target.Model != null)
            {
                role.PropertyGroup.TargetRange = (role.PropertyGroup.Target.Model.transform.position - role.Model.transform.position).magnitude;
            }
            else
            {
                role.PropertyGroup.Target = null;
            }
        }
        // With no target, only candidates inside the warning range can be picked.
        if (role.PropertyGroup.Target == null)
        {
            role.PropertyGroup.TargetRange = role.GetProperty(PropertyType.WarnRange);
        }
        //判断目标
        foreach (var tmp in Singleton<BattleCenter>.Instance.GetTargetRoles(role.Camp))
        {
            //判断是否可被攻击
            if (tmp.CurrentState == eActionState.Dead)
            {
                continue;
            }
            float distance = (tmp.Model.transform.position - role.Model.transform.position).magnitude;
            if (distance < role.PropertyGroup.TargetRange)
            {
                role.PropertyGroup.TargetRange = distance;
                role.PropertyGroup.Target = tmp;
            }
        }
    }

    /// <summary>
    /// Starts the power skill only when it exists, is off cooldown, Power has reached 100, a living
    /// target is set and the skill type is active. Distance is not checked here.
    /// </summary>
    protected void CheckSkill()
    {
        if (role.SkillGroup.Power == null)
            return;
        //条件:没有CD,当能量值满了，有攻击目标,目标没死,技能类型必须为主动
        if (role.SkillGroup.Power.CoolDown > 0 || role.PropertyGroup.DynamicPropertys[PropertyType.Power] < 100 || 
            role.PropertyGroup.Target == null || role.PropertyGroup.Target.CurrentState == eActionState.Dead )
            return;
        if (role.SkillGroup.Power.SkillType != SkillType.active)
            return;
        role.SkillGroup.Power.OnSkillStart();
        role.SetState(eActionState.Attack);
    }

    /// <summary>
    /// TargetRange comes from CheckTarget, so the range test below is only as current as the last
    /// CheckTarget call.
    /// </summary>
    protected void CheckAttack()
    {
        //只有闲置和移动状态下可以切换到攻击状态
        if (role.CurrentState != eActionState.Idle && role.CurrentState != eActionState.Move)
            return;
        //条件:没有CD,有攻击目标,目标没死
        if (role.SkillGroup.Attack.CoolDown > 0 || role.PropertyGroup.Target == null ||
            role.PropertyGroup.Target.CurrentState == eActionState.Dead)
            return;
        if (role.PropertyGroup.TargetRange <= role.GetProperty(PropertyType.AttackRange))
        {
            role.SkillGroup.Attack.OnSkillStart();
            role.SetState(eActionState.Attack);
        }
    }

    /// <summary>
    /// Compares squared distances, which gives the same order without square roots. The strict
    /// less-than keeps the earlier role on ties. An empty list returns null, and unlike
    /// CheckTarget, dead roles are not skipped.
    /// </summary>
    protected Role GetNearestEnemy()
    {
        Role targetRole = null;
        float minSqrDistance = 0;
        List<Role> targetList = null;
        //切换构建类型
        switch (role.Camp)
        {
            //如果是玩家，筛选怪物
            case eCamp.Player:
                {
                    targetList = Singleton<BattleCenter>.Instance.EnemyRoles;
                    break;
                }
            //如果是怪物，筛选玩家
            case eCamp.Monster:
                {
                    targetList = Singleton<BattleCenter>.Instance.PlayerRoles;
                    break;
                }
            default:
                // Any camp other than Player or Monster throws.
                throw new System.Exception("类型报错");
        }
        foreach (var tmp in targetList)
        {
            var offset = tmp.Model.transform.position - role.Model.transform.position;
            var sqrDistance = offset.sqrMagnitude;
            if (targetRole == null)
            {
                targetRole = tmp;
                minSqrDistance = sqrDistance;
            }
            else if (sqrDistance < minSqrDistance)
            {
                targetRole = tmp;
                minSqrDistance = sqrDistance;
            }
        }
        return targetRole;
    }
}
