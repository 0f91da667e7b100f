/*
 * Halts movement and cross-fades into the Dead animation. When the animation reports "ActionDone"
 * it sets CanReap, so reaping waits for the animation to finish; nothing here leaves the state.
 */
using UnityEngine.AI;

namespace Battle.Skill
{
    /// <summary>
    /// 死亡：停下播放死亡动作，动作结束后模型可被回收
    /// </summary>
    public class DeadState : ActionState
    {
        public DeadState(Role role) : base(role)
        {
            state = eActionState.Dead;
        }

        public override void OnStart(params object[] p)
        {
            role.Model.GetComponent<NavMeshAgent>().isStopped = true;
            role.Animator.CrossFadeInFixedTime("Dead", 0.15f);
        }

        public override void OnMsg(params object[] p)
        {
            if ((string)p[0] == "ActionDone")
            {
                role.CanReap = true;
            }
        }
    }
}
