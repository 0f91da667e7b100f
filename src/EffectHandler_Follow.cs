using UnityEngine;

/// <summary>
/// 特效句柄-跟随体
/// </summary>
public class EffectHandler_Follow : EffectHandler
{
    /// <summary>
    /// 跟随偏移
    /// </summary>
    public Vector3 Padding;

    /// <summary>
    /// 跟随体
    /// </summary>
    public Transform Node;

    /// <summary>
    /// 这里要按需处理跟随
    /// </summary>
    public override void OnUpdate()
    {
        if (Node == null)
        {
            m_isRemoved = true;
            return;
        }
        transform.position = Node.position + Padding;
        base.OnUpdate();
    }
}
