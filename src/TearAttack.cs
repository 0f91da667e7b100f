/*
 * Action skill that damages a live target and heals the caster by a share of that damage, then
 * shows a hit effect.
 */
using UnityEngine;

public class TearAttack : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            var dmg = float.Parse(Values[0]) + Role.GetProperty(PropertyType.Attack)*(1+Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[1]);
            target.OnDamage(Role, dmg);
            // The heal uses the damage value passed to OnDamage; e.g. 200 damage with
            // Values[2]=0.25 heals 50.
            Role.OnHeal(dmg * float.Parse(Values[2]));
            BattleMono.GetSystem<EffectSystem>().NewEffect(Config.GetData("HitVFX"), target.Model);
        }
    }
}
