/*
 * Active skill driven by animation events. Start plays the Skill animation and subscribes to
 * AttackPoint and ActionDone. The hit damages a live target, always costs 100 Power and sets the
 * configured cooldown. Either ActionDone or OnSkillClear removes both subscriptions.
 */
using UnityEngine;

public class DoubleStrike : BaseSkill
{
    public DoubleStrike()
    {
        SkillType = SkillType.active;
    }

    public override void OnSkillStart()
    {
        base.OnSkillStart();
        Role.Animator.CrossFadeInFixedTime("Skill", 0.15f);
        // Both handlers stay subscribed until ActionDone or clear, so a second AttackPoint inside
        // the same animation would hit again.
        Role.AnimCall["AttackPoint"] += OnSkillActive;
        Role.AnimCall["ActionDone"] += EndSkill;
    }
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            float dmg = float.Parse(Values[0]) + float.Parse(Values[1]) * Role.GetProperty(PropertyType.Attack)*(1 + Role.GetProperty(PropertyType.AttackPerc));
            target.OnDamage(Role, dmg);
            BattleMono.GetSystem<EffectSystem>().NewEffect(Config.GetData("HitVFX"), target.Model);
        }
        // The Power cost and the cooldown apply even when no live target was found.
        Role.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, 100f);
        CoolDown = float.Parse(Config.GetData("CoolDown"));
    }
    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.AnimCall["AttackPoint"] -= OnSkillActive;
        Role.AnimCall["ActionDone"] -= EndSkill;
    }
    /// <summary>
    /// Runs on ActionDone and removes both handlers, so a later cast starts from a single
    /// subscription.
    /// </summary>
    private void EndSkill()
    {
        Role.AnimCall["AttackPoint"] -= OnSkillActive;
        Role.AnimCall["ActionDone"] -= EndSkill;
    }
}
