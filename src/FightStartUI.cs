/*
 * Plays a short banner when opened: it fades in over 0.2s, holds for 1s, fades out by 1.4s and
 * then closes itself. Meanwhile it slides from x = -100 to 0 at the start and on to 100 at 1.2s.
 * Setup picks the new-turn or battle-start text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FightStartUI : UIBase
{
    public Text infoTxt;

    public CanvasGroup canvasGroup;

    public override void OnOpen()
    {
        base.OnOpen();

        canvasGroup.alpha = 0.0f; // start fully transparent
        canvasGroup.transform.localPosition = new Vector3(-100.0f, 320.0f, 0.0f);
        Sequence seq = DOTween.Sequence();
        seq.Append(canvasGroup.DOFade(1.0f, 0.2f));
        seq.AppendInterval(1.0f);
        seq.Append(canvasGroup.DOFade(0.0f, 0.2f));
        seq.AppendCallback(() =>
        {
            Close();
        });

        // slide in and out
        seq.Insert(0, canvasGroup.transform.DOLocalMoveX(0.0f, 0.1f));
        seq.Insert(1.2f, canvasGroup.transform.DOLocalMoveX(100.0f, 0.1f));
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public void Setup(bool isTurnStart)
    {
        if (isTurnStart)
        {
            infoTxt.text = TextManager.GetText("UI_NewTurn");
        }
        else
        {
            infoTxt.text = TextManager.GetText("UI_BattleStart");
        }
    }
}
