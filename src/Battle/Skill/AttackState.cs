/*
 * On start this state halts the NavMeshAgent and turns the model toward the current target, if
 * that target still has a model. On "ActionDone" it returns the role to Idle. OnExit replaces the
 * AttackPoint callback with an empty one.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Battle.Skill
{
    /// <summary>
    /// 攻击：技能已由 CheckAttack/CheckSkill 开始并播放动作，这里停下、面向目标，动作结束后回到闲置
    /// </summary>
    public class AttackState : ActionState
    {
        public AttackState(Role role) : base(role)
        {
            state = eActionState.Attack;
        }

        public override void OnStart(params object[] p)
        {
            role.Model.GetComponent<NavMeshAgent>().isStopped = true;
            Role target = role.PropertyGroup.Target;
            if (target != null && target.Model != null)
            {
                Vector3 pos = target.Model.transform.position;
                // Levelling the look point to the role's own height keeps LookAt a turn about the
                // vertical axis; a target 1 unit higher would otherwise pitch the model upward.
                pos.y = role.Model.transform.position.y;
                role.Model.transform.LookAt(pos);
            }
        }

        public override void OnExit()
        {
            // 动作被打断（眩晕、死亡、回合结束）时，丢掉还没到的判定点，免得下个动作把它一起触发
            role.AnimCall["AttackPoint"] = () => { };
        }

        public override void OnMsg(params object[] p)
        {
            if ((string)p[0] == "ActionDone")
            {
                role.SetState(eActionState.Idle);
            }
        }
    }
}
