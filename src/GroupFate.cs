/*
 * Team-synergy passive. At battle start it counts allies of other classes who also carry this
 * skill, maps that count to a tier through the configured thresholds, and gives the caster that
 * tier's buff. The tier lookup is shared with subclasses through CheckLevel and values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GroupFate : BaseSkill
{
    /// <summary>
    /// Each entry pairs a count threshold (key) with a buff name (value), in the order they appear
    /// in config.
    /// </summary>
    protected List<Int2StringPair> values;
    public override void InitSkill(Role role, Config config)
    {
        base.InitSkill(role, config);
        values = new List<Int2StringPair>();
        // The Values config is a ';'-separated list, and each piece is parsed by Int2StringPair.
        string[] vss = config.GetData("Values").Split(';');
        foreach (var vs in vss)
        {
            values.Add(new Int2StringPair(vs));
        }
    }

    public override void OnBattleInit()
    {
        int level = CheckLevel();
        // -1 means no threshold was met, so no buff is given.
        if (level >= 0)
        {
            BaseBuff buff = BaseBuff.CreateBuff(values[level].value);
            Role.AddBuff(buff);
        }
    }

    protected int CheckLevel()
    {
        // The count starts at 1 for the caster itself.
        int count = 1;
        int Level = -1;
        List<Role> friends = Singleton<BattleCenter>.Instance.GetFriendRoles(Role.Camp);
        foreach (var f in friends) 
        {
            // Friends with the same Class as the caster never count, so a second copy of one class
            // adds nothing.
            if (f.Config.GetData("Class") == Role.Config.GetData("Class"))
                continue;
            if (f.SkillGroup.ContainsSkill(Config.Id))
            {
                count++;
            }
        }
        // The level is the last index whose key is no more than count; e.g. keys 2, 4 with count 3
        // give level 0, and count 5 gives level 1.
        for(int i = 0; i < values.Count; i++)
        {
            if (count >= values[i].key)
                Level = i;
        }
        return Level;
    }
}
