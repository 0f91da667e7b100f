/*
 * Base for skills whose only shared setup is marking their type as passive at construction.
 */
using UnityEngine;

public class PassiveSkill : BaseSkill
{
    public PassiveSkill()
    {
        SkillType = SkillType.passive;
    }
}
