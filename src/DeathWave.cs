/*
 * Area skill centred on the caster: it deals one precomputed damage amount to every living enemy
 * within a radius and stuns each one hit for a set time.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathWave : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, Role.Model);
        float dmg = PlusDamage(float.Parse(Values[0]), float.Parse(Values[1]));
        var range = float.Parse(Values[2]);
        var diztime = float.Parse(Values[3]);
        List<Role> targetList = Singleton<BattleCenter>.Instance.GetTargetRoles(Role.Camp);
        foreach (var t in targetList)
        {
            if (t.CurrentState == eActionState.Dead)
                continue;
            // Straight-line distance between models; a target exactly at the range is still hit.
            if ((t.Model.transform.position - Role.Model.transform.position).magnitude > range)
                continue;
            t.OnDamage(Role, dmg);
            // Values[3] supplies the duration passed with the Diz state.
            t.SetState(eActionState.Diz, diztime);
        }
    }
}
