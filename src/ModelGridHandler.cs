/*
 * Battlefield grid drag handler that ignores drags on enemy grids. Otherwise it shows an arrow cue
 * with false from the grid's position when a drag starts and hides it when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 战斗场地拖拽投放句柄
/// </summary>
public class ModelGridHandler : BaseGridHandler
{
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (Grid is EnemyGrid)
        {
            return;
        }
        base.OnBeginDrag(eventData);
        if (m_isDragging)
        {
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_ARROW, false, transform.position);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (Grid is EnemyGrid) 
        {
            return;
        }
        base.OnEndDrag(eventData);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_HIDE_ARROW);
    }
}
