/*
 * Passive that hooks the basic attack's ActionActive to stack a lava buff on the target. Each
 * stack raises damage, which is capped by a multiple of the caster's boosted attack.
 */
using UnityEngine;

public class LavaOut : PassiveSkill
{
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        Role.SkillGroup.Attack.ActionActive += Active;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.SkillGroup.Attack.ActionActive -= Active;
    }

    private void Active()
    {
        Role target = Role.PropertyGroup.Target;
        if (target != null && target.CurrentState != eActionState.Dead)
        {
            // Values[2] is both the buff class looked up here and the buff created below, so the
            // cast to LavaBuff relies on that match.
            BaseBuff lavaBuff = target.SkillGroup.GetBuffByClass(Values[2]);
            int count;
            if (lavaBuff != null)
            {
                var buff = (LavaBuff)lavaBuff;
                buff.sCount += 1;
                // A new stack also resets the buff's timer, so steady hits keep the stacks alive.
                buff.ResetTime();
                count = buff.sCount;
            }
            else
            {
                lavaBuff = BaseBuff.CreateBuff(Values[2]);
                target.AddBuff(lavaBuff);
                count = 1;
            }
            // E.g. Values[0]=5 with 3 stacks gives 15; Attack 100 and Values[1]=0.1 cap it at 10,
            // so 10 is dealt.
            var dmg = float.Parse(Values[0]) * count;
            var max = Role.GetProperty(PropertyType.Attack) * (1 + Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[1]);
            if (dmg >= max)
                dmg = max;
            target.OnDamage(Role, dmg);
        }
    }
}
