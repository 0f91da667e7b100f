/*
 * Immediately damages the caster's living current target and spawns the hit effect on it. It then
 * sets the target's state to Diz for a duration parsed from Values[2].
 */
using UnityEngine;

//危险切割
public class DangerCut : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        var target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            var dmg = PlusDamage(float.Parse(Values[0]), float.Parse(Values[1]));
            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model);
            target.OnDamage(Role, dmg);
            target.SetState(eActionState.Diz, float.Parse(Values[2]));
        }
    }


}
