/*
 * Action skill that hits the current live target, drains a fixed amount of its Power, and spawns a
 * hit effect on it.
 */
using UnityEngine;

public class DangerTail : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            // Flat Values[0] plus Values[1] times boosted attack; e.g. 10 + 2 * 50 * (1 + 0.2) =
            // 130.
            float dmg = float.Parse(Values[0]) + float.Parse(Values[1]) * Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc));
            target.OnDamage(Role, dmg);
            target.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, float.Parse(Values[2]));
            BattleMono.GetSystem<EffectSystem>().NewEffect(Config.GetData("HitVFX"), target.Model);
        }
    }
}
