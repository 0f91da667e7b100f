/*
 * Counts down the seconds given as the first OnStart argument in Update, and returns to Idle once
 * the count reaches zero or below. A role already dead on entry is switched straight to Dead.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Battle.Skill
{
    /// <summary>
    /// 眩晕：停下给定的秒数，然后回到闲置
    /// </summary>
    public class DizState : ActionState
    {
        private float m_time;

        public DizState(Role role) : base(role)
        {
            state = eActionState.Diz;
        }

        public override void OnStart(params object[] p)
        {
            // 眩晕技能先造成伤害，目标若已被打死就保持死亡
            if (role.PropertyGroup.IsDead)
            {
                role.SetState(eActionState.Dead);
                return;
            }
            // p[0] must be a boxed float: 1.5f stuns for about 1.5 seconds, while a boxed int
            // would throw InvalidCastException on this unboxing.
            m_time = (float)p[0];
            role.Model.GetComponent<NavMeshAgent>().isStopped = true;
            role.Animator.CrossFadeInFixedTime("Diz", 0.15f);
        }

        public override void Update()
        {
            m_time -= Time.deltaTime;
            if (m_time <= 0)
            {
                role.SetState(eActionState.Idle);
            }
        }
    }
}
