/// <summary>
/// Active skill that cross-fades into the "Skill" animation over 0.15 s and activates once at the
/// "AttackPoint" animation event, which unsubscribes itself, removes 100 Power and reloads CoolDown
/// from config.
/// </summary>
public class ActionSkill : BaseSkill
{
    public ActionSkill() : base()
    {
        SkillType = SkillType.active;
    }

    public override void OnSkillStart()
    {
        base.OnSkillStart();
        //播放动作
        Role.Animator.CrossFadeInFixedTime("Skill",0.15f);
        Role.AnimCall["AttackPoint"] += OnSkillActive;
    }

    public override void OnSkillActive()
    {
        base.OnSkillActive();
        CallVoice();
        Role.AnimCall["AttackPoint"] -= OnSkillActive;
        Role.PropertyGroup.RemovePropertyDynamic(PropertyType.Power, 100);
        CoolDown = float.Parse(Config.GetData("CoolDown"));
    }
}
