using UnityEngine;

/// <summary>
/// 界面基类，由 UIManager 打开和关闭
/// </summary>
public class UIBase : MonoBehaviour
{
    /// <summary>
    /// 界面主面板
    /// </summary>
    public Transform frame;

    public virtual void OnOpen()
    {
    }

    public virtual void OnClose()
    {
    }

    public void Close()
    {
        UIManager.CloseUI(this);
    }
}
