/*
 * Launches a homing projectile from one unit above the caster toward its current target. On hit,
 * if that target is alive, it deals damage, applies the buff named by Values[3], and plays the hit
 * effect and voice.
 */
using UnityEngine;

//血箭
public class BloodShoot : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        var target = Role.PropertyGroup.Target;
        if (target == null)
        {
            return;
        }
        var projectile = BattleMono.GetSystem<ProjectileSystem>().AddProjectile(ePrjType.RangePrj, Values[0],
            Role.Model.transform.position + new Vector3(0, 1, 0), Role.Model.transform.rotation) as RangePrj;
        projectile.Speed = 9;
        projectile.Target = Role.PropertyGroup.Target.Model.transform;
        projectile.DestoryEffect = Config.GetData("HitVFX");
        projectile.Action += () =>
        {
            if (target != null && target.CurrentState != eActionState.Dead)
            {
                // Damage is Values[1] plus Attack × (1 + AttackPerc) × Values[2], read at hit
                // time. For example, 10 + 50 × 1.2 × 0.5 = 40.
                var damage = float.Parse(Values[1]) + Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc))* float.Parse(Values[2]);
                target.OnDamage(Role, damage);
                var buff = BaseBuff.CreateBuff(Values[3]);
                target.AddBuff(buff);
                BattleMono.GetSystem<EffectSystem>().NewEffect(Config.GetData("HitVFX"), target.Model.transform.position, target.Model.transform.rotation);
                HitVoice();
            }
        };
    }
}
