/*
 * Applies the buff whose config id comes from Values[1] to up to Values[0] randomly chosen allies
 * other than the caster. The caster always receives it as well.
 */
using UnityEngine;
using System.Collections.Generic;

//战嚎
public class BattleRoar : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();

        List<Role> roles = new List<Role>(BattleCenter.Instance.GetFriendRoles(Role.Camp));
        // Removing the caster here keeps it out of the random draw, so it is not added twice
        // below.
        if (roles.Contains(Role))
        {
            roles.Remove(Role);
        }
        List<Role> targets = new List<Role>();
        int toCount = int.Parse(Values[0]);
        if (roles.Count <= toCount)
        {
            targets = roles;
        }
        else
        {
            for (int i = 0; i < toCount; i++)
            {
                // Each picked ally is removed from the pool, so no ally is chosen twice.
                Role temp = roles[Random.Range(0, roles.Count)];
                targets.Add(temp);
                roles.Remove(temp);
            }
        }

        targets.Add(Role);

        foreach (Role target in targets)
        {
            var buff = BaseBuff.CreateBuff(Singleton<GameCenter>.Instance.GetConfig("buff", Values[1]).Id);
            target.AddBuff(buff);
        }
    }
}
