/*
 * Variant of the synergy passive that puts the reached tier's buff on every enemy instead of the
 * caster.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupFateTarget : GroupFate
{
    public override void OnBattleInit()
    {
        int level = CheckLevel();
        if (level >= 0)
        {
            List<Role> targetList = Singleton<BattleCenter>.Instance.GetTargetRoles(Role.Camp);
            foreach (var t in targetList)
            {
                // Skips enemies that already carry this buff, so several allies with the skill do
                // not stack it.
                if (t.SkillGroup.ContainsBuff(values[level].value))
                    continue;
                BaseBuff buff = BaseBuff.CreateBuff(values[level].value);
                t.AddBuff(buff);
            }
        }
    }
}
