/*
 * Draws battle drag feedback on this UI's frame: a targeting arrow, and role cards tweened onto
 * grids. Observers added in OnOpen and removed in OnClose drive the arrow. A show message creates
 * the arrow on first use and sets its start point. Update then pins its end to the mouse every
 * frame while it is active, and hide or battle-state messages switch it off. MoveRoleCardToGrid
 * and PositonRoleCard convert positions with UIUtils.TransPointWorldToUI and frame.TransformPoint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleEffectUI : UIBase
{
    private const string ARROW_PATH = "Prefab/UI/UIArrow";

    /// <summary>
    /// Null until the first show message creates it, then reused; the other handlers check for null
    /// before touching it.
    /// </summary>
    private UIArrow m_arrow; // drag arrow

    private Dictionary<string, Coroutine> m_coroutineDict = new Dictionary<string, Coroutine>();

    public override void OnOpen()
    {
        base.OnOpen();
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_SHOW_ARROW, ObserverShowArrow);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_HIDE_ARROW, ObserverHideArrow);

        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, ObserverStopDrag);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_WAIT, ObserverStopDrag);
    }

    public override void OnClose()
    {
        base.OnClose();
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_SHOW_ARROW, ObserverShowArrow);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_HIDE_ARROW, ObserverHideArrow);

        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, ObserverStopDrag);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_STATE_ENTER_WAIT, ObserverStopDrag);
    }

    private void Update()
    {
        if (m_arrow != null && m_arrow.isActiveAndEnabled)
        {
            Vector2 inputPos;
            // Converts the mouse's screen position into frame's local space through the UI camera,
            // the same space Start is set in, so both ends of the arrow agree.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(frame as RectTransform, Input.mousePosition,
                Singleton<UIManager>.Instance.UICamera, out inputPos);
            m_arrow.End = inputPos;
        }
    }

    /// <summary>
    /// Places a role card in UI space
    /// </summary>
    public void PositonRoleCard(Transform roleCardTrans, Vector3 pos, bool isUIPostion)
    {
        // A true flag means pos is already a world position on the UI canvas; otherwise pos is a
        // scene point, mapped into frame's local space and back to world space so the card sits
        // over it.
        if (isUIPostion)
        {
            roleCardTrans.position = pos;
        }
        else
        {
            Vector3 resultPos = UIUtils.TransPointWorldToUI(frame as RectTransform, pos);
            resultPos = frame.TransformPoint(resultPos);
            roleCardTrans.position = resultPos;
        }
    }

    /// <summary>
    /// Moves a role card onto a grid
    /// </summary>
    public void MoveRoleCardToGrid(Transform roleCardTrans, BaseGrid grid, System.Action callBack)
    {
        // Kills tweens still running on the card; the sequence below is targeted at the same
        // transform, so a second call cancels the first flight instead of running alongside it.
        roleCardTrans.DOKill();
        Vector3 targetPos;

        if (grid is KeepGrid)
        {
            targetPos = grid.Grid.transform.position;
        }
        else
        {
            targetPos = UIUtils.TransPointWorldToUI(frame as RectTransform, grid.Grid.transform.position);
            targetPos = frame.TransformPoint(targetPos);
        }

        roleCardTrans.SetParent(frame);
        CanvasGroup cardCanvasGroup = roleCardTrans.GetComponent<CanvasGroup>();

        Sequence seq = DOTween.Sequence();
        seq.SetTarget(roleCardTrans);
        // Keep grid: rise to 1 unit above the slot in 0.2s, then settle in 0.1s. Other grids: lift
        // 1 unit in 0.1s, travel for 0.2s and fade out from 0.2s to 0.3s, so the card vanishes as
        // it arrives. Both paths last 0.3s.
        if (grid is KeepGrid)
        {
            seq.Append(roleCardTrans.DOMove(targetPos + new Vector3(0.0f, 1.0f, 0.0f), 0.2f));
            seq.Append(roleCardTrans.DOMove(targetPos, 0.1f));
        }
        else
        {
            seq.Append(roleCardTrans.DOMove(roleCardTrans.position + new Vector3(0.0f, 1.0f, 0.0f), 0.1f));
            seq.Append(roleCardTrans.DOMove(targetPos, 0.2f));
            seq.Insert(0.2f, cardCanvasGroup.DOFade(0.0f, 0.1f));
        }

        // Runs once the last tween ends; the arrival sound plays only for keep grids.
        seq.AppendCallback(() =>
        {
            callBack?.Invoke();
            if (grid is KeepGrid) Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CardArrived", 0.2f);
        });
    }

    #region Observer
    private void ObserverShowArrow(params object[] msg)
    {
        if (m_arrow == null)
        {
            m_arrow = ResourceManager.AllocObjectSync(ARROW_PATH).GetComponent<UIArrow>();
            m_arrow.transform.SetParent(frame);
            m_arrow.transform.localScale = Vector3.one;
        }
        m_arrow.gameObject.SetActive(true);
        // msg[0] says whether msg[1] is already a UI world position; if not, the scene point is
        // raised 0.8 units before conversion so the arrow starts above it.
        if ((bool)msg[0])
        {
            m_arrow.Start = frame.InverseTransformPoint((Vector3)msg[1]);
        }
        else
        {
            m_arrow.Start = UIUtils.TransPointWorldToUI(frame as RectTransform, (Vector3)msg[1] + Vector3.up * 0.8f);
        }
    }

    private void ObserverHideArrow(params object[] msg)
    {
        if (m_arrow != null)
        {
            m_arrow.gameObject.SetActive(false);
        }
    }

    private void ObserverStopDrag(params object[] msg)
    {
        // Does nothing until an arrow has been created, so the grid messages go out only after a
        // drag has shown one.
        if (m_arrow != null)
        {
            m_arrow.gameObject.SetActive(false);

            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_HIDE_GRID);
            Singleton<MsgManager>.Instance.SendMessage("清空检查格子");
        }
    }
    #endregion
}
