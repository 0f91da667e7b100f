/*
 * Action skill that heals the ally with the lowest current Health by a fixed amount from
 * Values[0], with an effect and voice on that ally.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealLight : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        Role target = null;
        // 9999 acts as a starting ceiling: allies at or above it are never picked, dead allies are
        // not skipped, and a tie keeps the first in the list.
        float minHp = 9999f;
        List<Role> targets = Singleton<BattleCenter>.Instance.GetFriendRoles(Role.Camp);
        foreach (var t in targets)
        {
            if (t.PropertyGroup.DynamicPropertys[PropertyType.Health] < minHp)
            {
                minHp = t.PropertyGroup.DynamicPropertys[PropertyType.Health];
                target = t;
            }
        }
        if (target != null)
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect(HitVFX, target.Model);
            target.PropertyGroup.AddPropertyDynamic(PropertyType.Health, float.Parse(Values[0]));
            HitVoice();
        }
    }
}
