/*
 * Action skill that fires a projectile at the current target; on impact it deals splash damage to
 * every living enemy near the target, then plays a hit effect and voice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Howitzer : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        Role target = Role.PropertyGroup.Target;
        if (target == null)
        {
            return;
        }
        var pro = (RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform);
        pro.Target = target.Model.transform;
        pro.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45f, 0, 0);
        pro.Speed = 7f;
        // E.g. Values[1]=20, Attack 50, AttackPerc 0.2, Values[2]=1.5 gives 20 + 60 * 1.5 = 110.
        float dmg = float.Parse(Values[1]) + Role.GetProperty(PropertyType.Attack)*(1+Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[2]);
        float range = float.Parse(Values[3]);
        // The splash is centred on the target model's position at impact, using the damage and
        // radius fixed at launch.
        pro.Action += delegate
        {
            List<Role> list = Singleton<BattleCenter>.Instance.GetTargetRoles(Role.Camp);
            foreach (var t in list)
            {
                if (t.CurrentState != eActionState.Dead && (t.Model.transform.position - target.Model.transform.position).magnitude <= range)
                    t.OnDamage(Role, dmg);
            }
            BattleMono.GetSystem<EffectSystem>().NewEffect(Config.GetData("HitVFX"), target.Model.transform.position, target.Model.transform.rotation);
            HitVoice();
        };
    }
}
