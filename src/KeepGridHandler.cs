/*
 * Keep grid drag handler that adds an arrow cue. The arrow is shown with true from the slot's
 * position when a drag actually starts and hidden whenever a drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 备选格子拖拽投放句柄
/// </summary>
public class KeepGridHandler : BaseGridHandler
{
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (m_isDragging) 
        {
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_ARROW, true, transform.position);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_HIDE_ARROW);
    }
}
