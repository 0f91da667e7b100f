/*
 * Action skill that damages a live target, applies the buff named by Values[2], and spawns a hit
 * effect on it.
 */
using UnityEngine;

public class PowerStrike : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            var dmg = PlusDamage(float.Parse(Values[0]), float.Parse(Values[1]));
            target.OnDamage(Role, dmg);
            var buff = BaseBuff.CreateBuff(Values[2]);
            target.AddBuff(buff);
            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, Role.PropertyGroup.Target.Model);
        }
    }
}
