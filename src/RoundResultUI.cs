/*
 * Shows a win or lose banner that slides and fades in, holds, then fades and slides out and closes
 * itself. Setup picks which group is visible.
 */
using UnityEngine;
using DG.Tweening;
public class RoundResultUI : UIBase
{
    public CanvasGroup canvasGroup;
    public GameObject winGroup;
    public GameObject loseGroup;

    public override void OnOpen()
    {
        base.OnOpen();
        canvasGroup.alpha = 0;
        canvasGroup.transform.localPosition = new Vector3(-100, 320, 0);
        // Timeline: fade in over 0–0.2s while moving from x -100 to 0 in 0.1s, hold until 1.2s,
        // then fade out until 1.4s while sliding to x 100, then Close.
        var sequence = DOTween.Sequence();
        sequence.Append(canvasGroup.DOFade(1, 0.2f));
        sequence.AppendInterval(1);
        sequence.Append(canvasGroup.DOFade(0, 0.2f));
        sequence.AppendCallback(Close);
        //移动
        sequence.Insert(0, canvasGroup.transform.DOLocalMoveX(0, 0.1f));
        sequence.Insert(1.2f, canvasGroup.transform.DOLocalMoveX(100, 0.1f));
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public void Setup(bool isWin)
    {
        winGroup.SetActive(isWin);
        loseGroup.SetActive(!isWin);
    }
}
