/*
 * Fires a homing projectile from the caster toward the farthest living enemy. The projectile's
 * Action damages that target, spawns the hit effect at its position and plays the hit voice.
 */
using UnityEngine;

//怒火焚烧
public class AngerOfSparda : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();        
        Role target = null;
        // Starting at zero lets any living enemy at a positive distance win, so the loop keeps the
        // farthest one. On equal distances the first one found stays.
        float maxDis = 0;
        foreach (Role role in BattleCenter.Instance.GetTargetRoles(Role.Camp))
        {
            if (role.CurrentState == eActionState.Dead)
                continue;
            float dis = (role.Model.transform.position - Role.Model.transform.position).magnitude;
            if (dis > maxDis)
            {
                maxDis = dis;
                target = role;
            }
        }
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            var projectile = BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0], Role.Model.transform) as RangePrj;
            projectile.Projectile.localRotation = Role.Model.transform.localRotation * Quaternion.Euler(-45, 0, 0);
            projectile.Speed = 9;
            projectile.Target = target.Model.transform;
            // Damage is computed once at cast time, so stat changes while the projectile flies do
            // not change the hit.
            var dmg = PlusDamage(float.Parse(Values[1]), float.Parse(Values[2]));
            projectile.Action += () =>
            {
                target.OnDamage(Role, dmg);
                BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model.transform.position, target.Model.transform.rotation);
                HitVoice();
            };
        }
    }
}
