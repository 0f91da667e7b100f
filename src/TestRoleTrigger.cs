/*
 * When a trigger collider touches another TestRoleTrigger, it reports the pair of trigger kinds to
 * DelMessage, own kind first; colliders without one are ignored. Start creates three TestU
 * entries, numbered 1 to 3, and each frame lets them poll the M key.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 角色触发器
/// </summary>
public class TestRoleTrigger : MonoBehaviour
{
    public MsgHandler DelMessage;

    public TriggerType triggerType;

    public enum TriggerType
    {
        /// <summary>
        /// 身体碰撞器
        /// </summary>
        body,
        /// <summary>
        /// 视野碰撞器
        /// </summary>
        sight,
    }
    public Role role;


    public List<TestU> tests;
    //新版本OnTrigger
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("触发器有效:" + name + "谁触发了我：" + other.name);

        var t = other.GetComponent<TestRoleTrigger>();

        if (t == null)
        {
            return;
        }
        DelMessage?.Invoke(triggerType, t.triggerType);
    }
    private void Start()
    {

        var t1 = new TestU(1, this);
        var t2 = new TestU(2, this);
        var t3 = new TestU(3, this);

        tests = new List<TestU>()
        {
            t1,t2,t3
        };

    }

    private void Update()
    {
        // The loop runs over a copy because TestU number 1 removes itself from tests when M is
        // pressed. A foreach over tests itself would throw InvalidOperationException on that
        // change.
        foreach (var t in new List<TestU>(tests))
        {
            t.Update();
        }
    }
}

public class TestU
{
    public int Count;
    public TestRoleTrigger RoleTrigger;

    public TestU(int count, TestRoleTrigger roleTrigger)
    {
        Count = count;
        RoleTrigger = roleTrigger;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            if (Count == 1)
            {
                RoleTrigger.tests.Remove(this);

                Debug.Log("删除成功");
            }
        }
    }
}
