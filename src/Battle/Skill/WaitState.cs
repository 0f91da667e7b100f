/*
 * Halts the agent and cross-fades to the Ground animation over 0.15 seconds. Nothing in this class
 * leaves the state.
 */
using UnityEngine.AI;

namespace Battle.Skill
{
    /// <summary>
    /// 等待：战斗开始前站在格子上
    /// </summary>
    public class WaitState : ActionState
    {
        public WaitState(Role role) : base(role)
        {
            state = eActionState.Wait;
        }

        public override void OnStart(params object[] p)
        {
            role.Model.GetComponent<NavMeshAgent>().isStopped = true;
            role.Animator.CrossFadeInFixedTime("Ground", 0.15f);
        }
    }
}
