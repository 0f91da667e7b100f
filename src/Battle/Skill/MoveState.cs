/*
 * Each frame this state runs the shared checks, then steers the NavMeshAgent at the current speed.
 * It heads for the target until that target is within AttackRange, then drops to Idle. Without a
 * target it follows a given direction. With neither, it heads for the nearest enemy, or goes Idle
 * when none exists.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Battle.Skill
{
    /// <summary>
    /// 移动：有目标时走向目标，没有目标时沿给定方向前进，都没有时走向最近的敌人
    /// </summary>
    public class MoveState : ActionState
    {
        private Vector3 m_direction;

        public MoveState(Role role) : base(role)
        {
            state = eActionState.Move;
        }

        public override void OnStart(params object[] p)
        {
            // The direction is an optional boxed Vector3. Without one it stays zero, which sends
            // Update to the nearest-enemy branch.
            m_direction = p.Length > 0 ? (Vector3)p[0] : Vector3.zero;
            role.Animator.CrossFadeInFixedTime("Move", 0.15f);
        }

        public override void Update()
        {
            CheckTarget();
            CheckSkill();
            CheckAttack();
            if (role.CurrentState != state)
            {
                return;
            }
            NavMeshAgent agent = role.Model.GetComponent<NavMeshAgent>();
            agent.isStopped = false;
            // Speed is read again each frame, so a MoveSpeed change applies while already moving.
            agent.speed = role.GetProperty(PropertyType.MoveSpeed);
            Role target = role.PropertyGroup.Target;
            if (target != null)
            {
                // 已在攻击范围内，原地等攻击冷却
                if (role.PropertyGroup.TargetRange <= role.GetProperty(PropertyType.AttackRange))
                {
                    role.SetState(eActionState.Idle);
                    return;
                }
                agent.SetDestination(target.Model.transform.position);
            }
            else if (m_direction != Vector3.zero)
            {
                // The destination is re-aimed 10 units ahead every frame, so it keeps moving with
                // the role. For example, direction (0,0,1) from z 2 aims at z 12.
                agent.SetDestination(role.Model.transform.position + m_direction * 10f);
            }
            else
            {
                // The enemy found here is only a local value and is not stored as Target, so the
                // search repeats every frame.
                target = GetNearestEnemy();
                if (target == null)
                {
                    role.SetState(eActionState.Idle);
                    return;
                }
                agent.SetDestination(target.Model.transform.position);
            }
        }
    }
}
