/*
 * Action skill that throws a projectile at the enemy with the most current Health. When the
 * projectile arrives, the target takes damage computed at cast time, is stunned, and a hit effect
 * and voice play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlyingKunai : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        Role target = null;
        // Starting from 0 means only enemies with Health above 0 can be picked; on a tie, the
        // first in list order wins.
        var maxHp = 0f;
        List<Role> targetList = Singleton<BattleCenter>.Instance.GetTargetRoles(Role.Camp);
        foreach (var t in targetList)
        {
            if (t.PropertyGroup.DynamicPropertys[PropertyType.Health] > maxHp)
            {
                maxHp = t.PropertyGroup.DynamicPropertys[PropertyType.Health];
                target = t;
            }
        }
        if (target != null)
        {
            // Values[0] names the projectile resource; it starts from the caster's model transform
            // and is tilted 45 degrees upward.
            var pro = (RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform);
            pro.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45f, 0, 0);
            pro.Speed = 9f;
            pro.Target = target.Model.transform;
            // Damage and stun time are fixed at launch, so buffs that change during the flight do
            // not alter the hit.
            float dmg = PlusDamage(float.Parse(Values[1]), float.Parse(Values[2]));
            float dizTime = float.Parse(Values[3]);
            // The callback does not recheck whether the target is dead by the time the projectile
            // lands.
            pro.Action += delegate
            {
                target.OnDamage(Role, dmg);
                target.SetState(eActionState.Diz, dizTime);
                BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model.transform.position, target.Model.transform.rotation);
                HitVoice();
            };
        }
    }
}
