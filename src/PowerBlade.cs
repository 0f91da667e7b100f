using System;
using UnityEngine;

public class PowerBlade : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        Role.SkillGroup.Attack.ActionStart += Action;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.SkillGroup.Attack.ActionStart -= Action;
    }

    void Action()
    {
        Role target = Role.PropertyGroup.Target;
        if (target == null || target.CurrentState == eActionState.Dead)
            return;
        target.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, float.Parse(Values[0]));
    }
}
