/*
 * Basic active attack: plays the Attack animation, waits for the AttackPoint animation event, then
 * unhooks itself, plays a voice and sets a cooldown that shrinks as attack speed rises.
 */
using UnityEngine;

public class AttackSkill : BaseSkill
{
    public AttackSkill()
    {
        SkillType = SkillType.active;
    }
    public override void OnSkillStart()
    {
        base.OnSkillStart();
        Role.Animator.CrossFadeInFixedTime("Attack", 0.1f);
        Role.AnimCall["AttackPoint"] += OnSkillActive;
    }
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        // Unhooking here makes each OnSkillStart produce exactly one hit, even if the animation
        // raises AttackPoint again.
        Role.AnimCall["AttackPoint"] -= OnSkillActive;
        CallVoice();
        // For example, AttackSpeed 300 gives 500 / (300 + 200) = 1, and AttackSpeed 0 gives 2.5.
        CoolDown = 500 / (Role.GetProperty(PropertyType.AttackSpeed) + 200f);
    }
}
