/*
 * Passive that hooks the basic attack's ActionStart to drain a fixed amount of Power from a live
 * target.
 */
using System;
using UnityEngine;

public class PowerBlade : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        // Must be matched by the removal in OnSkillClear, or the handler would keep firing after
        // the skill is cleared.
        Role.SkillGroup.Attack.ActionStart += DrainTargetPower;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.SkillGroup.Attack.ActionStart -= DrainTargetPower;
    }

    void DrainTargetPower()
    {
        Role target = Role.PropertyGroup.Target;
        if (target == null || target.CurrentState == eActionState.Dead)
            return;
        target.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, float.Parse(Values[0]));
    }
}
