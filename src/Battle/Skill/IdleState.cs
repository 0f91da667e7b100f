/*
 * Halts the agent and, each frame, runs the shared target, skill and attack checks. It moves when
 * the target is beyond AttackRange, or when there is no target but some enemy can be found.
 */
using UnityEngine.AI;

namespace Battle.Skill
{
    /// <summary>
    /// 闲置：原地等技能和攻击冷却，目标在攻击范围外就去追
    /// </summary>
    public class IdleState : ActionState
    {
        public IdleState(Role role) : base(role)
        {
            state = eActionState.Idle;
        }

        public override void OnStart(params object[] p)
        {
            role.Model.GetComponent<NavMeshAgent>().isStopped = true;
            role.Animator.CrossFadeInFixedTime("Idle", 0.15f);
        }

        public override void Update()
        {
            CheckTarget();
            CheckSkill();
            CheckAttack();
            // Any of the three checks may have switched state already; stopping here keeps that
            // choice from being overridden.
            if (role.CurrentState != state)
            {
                return;
            }
            // 警戒范围内没有目标时去找最近的敌人
            if (role.PropertyGroup.Target != null)
            {
                // A TargetRange of 3.2 against an AttackRange of 2 starts moving; at exactly 2 the
                // role stays idle.
                if (role.PropertyGroup.TargetRange > role.GetProperty(PropertyType.AttackRange))
                {
                    role.SetState(eActionState.Move);
                }
            }
            else if (GetNearestEnemy() != null)
            {
                role.SetState(eActionState.Move);
            }
        }
    }
}
