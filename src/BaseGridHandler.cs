/*
 * Unity pointer handler on a grid's object that turns drags and clicks into grid calls, active
 * only while the battle is in the Wait stage. A drag may start only from a grid holding an item.
 * While the drag moves, the grid under the pointer is told to show its hover check each time that
 * grid changes. On release, the grid under the pointer receives the dragged-from grid through
 * OnGridEnter.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseGridHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    /// <summary>
    /// Upper bound in seconds on accumulated drag time for a release to still count as a click.
    /// </summary>
    public const float CLICK_TIME = 0.5f;

    /// <summary>
    /// 节点
    /// /0:Hover
    /// </summary>
    public Transform[] Nodes;

    /// <summary>
    /// 格子
    /// </summary>
    public BaseGrid Grid { get; set; }

    /// <summary>
    /// 正在拖动
    /// </summary>
    protected bool m_isDragging;

    /// <summary>
    /// 拖动时间
    /// </summary>
    protected float m_dragTime;

    /// <summary>
    /// Grid last sent OnGridCheck during this drag, so the check fires only when the pointer moves
    /// onto a different grid.
    /// </summary>
    protected BaseGridHandler m_lastGridHandler;

    /// <summary>
    /// 获取节点
    /// </summary>
    public Transform GetNode(int index) { return Nodes[index]; }

    /// <summary>
    /// BeginDrag
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (Grid.Item == null || Singleton<BattleCenter>.Instance.CurrentStage != eBattleStage.Wait)
        {
            m_isDragging = false;
            return;
        }
        m_dragTime = 0;
        m_isDragging = true;
        m_lastGridHandler = null;
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_GRID, Grid.Item);
    }

    /// <summary>
    /// OnDrag
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnDrag(PointerEventData eventData)
    {
        // Leaving the Wait stage mid-drag cancels the drag, and the later OnEndDrag then does
        // nothing in this class.
        if (Singleton<BattleCenter>.Instance.CurrentStage != eBattleStage.Wait)
        {
            m_isDragging = false;
        }

        if (m_isDragging)
        {
            m_dragTime += Time.deltaTime;

            BaseGridHandler gridHandler = GetGridHandler(eventData.pointerCurrentRaycast.gameObject);
            if (gridHandler != null)
            {
                if (m_lastGridHandler != gridHandler)
                {
                    m_lastGridHandler = gridHandler;
                    gridHandler.Grid.OnGridCheck();
                }
            }
            else
            {
                m_lastGridHandler = null;
                // Over no other grid, the hover markers are cleared through the shared message
                // that KeepGrid listens for.
                Singleton<MsgManager>.Instance.SendMessage("清空检查格子");
            }
        }
    }

    /// <summary>
    /// OnEndDrag
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnEndDrag(PointerEventData eventData)
    {
        m_dragTime = 0;
        if (m_isDragging)
        {
            if (Singleton<BattleCenter>.Instance.CurrentStage == eBattleStage.Wait)
            {
                BaseGridHandler handler = GetGridHandler(eventData.pointerCurrentRaycast.gameObject);
                if (handler != null)
                {
                    // The target grid receives the source grid and takes the item from it.
                    // Dropping back on the source itself finds no handler and changes nothing.
                    handler.Grid.OnGridEnter(Grid);
                }
                Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_HIDE_GRID);
                Singleton<MsgManager>.Instance.SendMessage("清空检查格子");
                m_isDragging = false;
                m_lastGridHandler = null;
            }
        }
    }

    /// <summary>
    /// OnPointClick
    /// </summary>
    /// <param name="eventData"></param>
    public virtual void OnPointerClick(PointerEventData eventData) 
    {
        if (Singleton<BattleCenter>.Instance.CurrentStage == eBattleStage.Wait)
        {
            // Drag time built up beyond CLICK_TIME turns the release into a non-click.
            if (m_dragTime <= CLICK_TIME)
            {
                Grid.OnGridClick();
            }
        }
    }

    /// <summary>
    /// 获取拖放体
    /// </summary>
    protected BaseGridHandler GetGridHandler(GameObject obj)
    {
        // The handler's own object is excluded, so hovering or dropping over the grid the drag
        // started from counts as no target.
        if (obj != null && obj != gameObject)
        {
            return obj.GetComponent<BaseGridHandler>();
        }
        return null;
    }
}
