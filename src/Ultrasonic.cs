/*
 * Action skill that sends a straight-moving sonic projectile along the caster's facing. Its
 * trigger damages each enemy role it touches once per cast, and the trigger is disabled when
 * movement stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ultrasonic : ActionSkill
{
    public override void OnSkillActive()
    {
        base.OnSkillActive();
        // Owned by this cast's closure, so an enemy is damaged only once by this projectile,
        // however often it enters the trigger.
        List<Role> targetList = new List<Role>();
        GameObject Projectile = ResourceManager.AllocObjectSync(Values[0]);
        Projectile.transform.SetParent(BattleMono.GetSystem<ProjectileSystem>().Node_Projectile);
        Projectile.transform.localPosition = Role.Model.transform.position;
        Projectile.transform.localRotation = Role.Model.transform.rotation;
        Action_Straight moveAction = Projectile.GetComponent<Action_Straight>();
        // Turning the trigger off when movement stops ends further hits.
        moveAction.StopAction += delegate { Projectile.GetComponentInChildren<SkillTrigger>().enabled = false; };
        moveAction.Direction = Role.Model.transform.forward;
        // Damage is fixed at launch: Values[1] plus boosted attack times Values[2].
        float dmg = float.Parse(Values[1]) + Role.GetProperty(PropertyType.Attack)*(1+Role.GetProperty(PropertyType.AttackPerc)) * float.Parse(Values[2]);
        Projectile.GetComponentInChildren<SkillTrigger>().delMessage += delegate(object[] msg) 
        {
            // Colliders without a role UnitTrigger are ignored.
            UnitTrigger trigger = ((Collider)msg[0]).GetComponentInChildren<UnitTrigger>();
            if (trigger != null && trigger.TriggerType == eTriggerType.role)
            {
                Role role = ((RoleTrigger)trigger).Role;
                if (targetList.Contains(role))
                    return;
                // Allies pass through unharmed and are not recorded in the list.
                if (role.Camp != Role.Camp)
                {
                    role.OnDamage(Role, dmg);
                    targetList.Add(role);
                    BattleMono.GetSystem<EffectSystem>().NewEffect(Config.GetData("HitVFX"), role.Model);
                    HitVoice();
                }
            }
        };
    }
}
