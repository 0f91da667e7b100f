/*
 * Passive hooked to the basic attack's ActionStart. With a chance of Values[0], it gathers living
 * enemies within 1.35 times the caster's attack range and fires up to Values[1] projectiles, each
 * at a different random enemy. Damage is computed on impact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoulFire : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        Role.SkillGroup.Attack.ActionStart += SkillAction;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.SkillGroup.Attack.ActionStart -= SkillAction;
    }

    private void SkillAction()
    {
        // The shot goes ahead when the roll is no more than Values[0]; e.g. 0.3 fires about 30% of
        // the time, and 1 always fires.
        if (UnityEngine.Random.Range(0f, 1f) > float.Parse(Values[0]))
        {
            return;
        }
        List<Role> candidates = new List<Role>();
        List <Role> targetList = Singleton<BattleCenter>.Instance.GetTargetRoles(Role.Camp);
        foreach (var t in targetList)
        {
            if (t.CurrentState == eActionState.Dead)
                continue;
            // E.g. AttackRange 4 gives a 5.4 radius around the caster.
            if ((t.Model.transform.position - Role.Model.transform.position).magnitude>Role.GetProperty(PropertyType.AttackRange)*1.35f)
                continue;
            candidates.Add(t);
        }
        // If there are fewer candidates than Values[1], fewer projectiles fire, since each chosen
        // enemy is removed.
        for(int i = 0; i < int.Parse(Values[1]); i++)
        {
            if (candidates.Count > 0)
            {
                // The integer Range excludes its upper bound, so the index stays within the list.
                var role = candidates[UnityEngine.Random.Range(0, candidates.Count)];
                var prj = (RangePrj)BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[2], Role.Model.transform.position + new Vector3(0, 0.5f, 0), Role.Model.transform.rotation);
                prj.Speed = 9f;
                prj.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45f, 0, 0);
                prj.Target = role.Model.transform;
                prj.DestoryEffect = HitVFX;
                prj.Action += delegate
                {
                    if (role != null && role.CurrentState != eActionState.Dead)
                    {
                        // PlusDamage(0, 1) is evaluated on impact, so it uses the caster's stats
                        // at that moment.
                        role.OnDamage(Role, PlusDamage(0,1));
                    }
                };
                candidates.Remove(role);
            }
        }
    }
}
