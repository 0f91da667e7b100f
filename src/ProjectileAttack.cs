/*
 * Ranged basic attack. At the hit point, it launches a projectile at a live target and raises
 * ActionStart; on impact, it rechecks the target, applies the attack and raises ActionActive. The
 * base cooldown logic runs afterwards either way.
 */
using System;
using UnityEngine;

public class ProjectileAttack : AttackSkill
{
    public override void OnSkillActive()
    {
        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            // Spawned 0.5 above the caster model's position and tilted 45 degrees upward.
            RangePrj prj =(RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform.position + new Vector3(0, 0.5f, 0), Role.Model.transform.rotation);
            prj.Speed = 9f;
            prj.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45f, 0, 0);
            prj.Target = target.Model.transform;
            prj.DestoryEffect = Config.GetData("HitVFX");
            prj.Action += delegate
            {
                // The target may die while the projectile is in flight, so liveness is checked
                // again on arrival.
                if (target != null && target.CurrentState != eActionState.Dead)
                {
                    Role.AttackTarget(target);
                    ActionActive?.Invoke();
                }
            };
            // ActionStart fires at launch and ActionActive only on a live impact, so passives on
            // each fire at different moments.
            ActionStart?.Invoke();
        }
        base.OnSkillActive();
    }
}
