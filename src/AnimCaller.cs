/*
 * OnAnimCall hands each animation event string to StrDelegate unchanged, and does nothing while
 * none is set.
 */
using UnityEngine;

/// <summary>
/// 角色模型上的动画事件接收者，把事件参数转给 StrDelegate
/// </summary>
public class AnimCaller : MonoBehaviour
{
    public StrDelegate StrDelegate;

    public void OnAnimCall(string str)
    {
        StrDelegate?.Invoke(str);
    }
}
