/*
 * Halts the NavMeshAgent and cross-fades to the Cheer animation over 0.15 seconds. Nothing in this
 * class leaves the state.
 */
using UnityEngine.AI;

namespace Battle.Skill
{
    /// <summary>
    /// 欢呼：回合胜利后停下欢呼
    /// </summary>
    public class CheerState : ActionState
    {
        public CheerState(Role role) : base(role)
        {
            state = eActionState.Cheer;
        }

        public override void OnStart(params object[] p)
        {
            role.Model.GetComponent<NavMeshAgent>().isStopped = true;
            role.Animator.CrossFadeInFixedTime("Cheer", 0.15f);
        }
    }
}
