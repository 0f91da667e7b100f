/*
 * Passive that adds Values[0] Armor at battle start and removes the same amount on clear.
 */
using UnityEngine;

public class StoneSkin : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        Role.PropertyGroup.AddProperty(PropertyType.Armor, float.Parse(Values[0]));
    }
    public override void OnSkillClear()
    {
        base.OnSkillClear();
        // Removes the same parsed amount that was added, so an init/clear pair leaves Armor
        // unchanged.
        Role.PropertyGroup.RemoveProperty(PropertyType.Armor, float.Parse(Values[0]));
    }
}
