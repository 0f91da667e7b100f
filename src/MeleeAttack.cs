/*
 * Melee basic attack. At the animation's hit point, it strikes a live target, spawns the hit
 * effect and raises ActionStart for passives, then runs the base cooldown logic.
 */
using UnityEngine;

public class MeleeAttack : AttackSkill
{
    public override void OnSkillActive()
    {
        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            Role.AttackTarget(target);
            BattleMono.GetSystem<EffectSystem>().NewEffect(Config.GetData("HitVFX"), Role.PropertyGroup.Target.Model);
            ActionStart?.Invoke();
        }
        // Runs even without a live target, so the AttackPoint handler is still removed and the
        // cooldown set.
        base.OnSkillActive();
    }
}
