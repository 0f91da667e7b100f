/*
 * Shows the win or lose group after a battle, each displaying the wave number minus one, and
 * routes the continue and restart buttons to BattleCenter before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleResultUI : UIBase
{
    public Transform winGroup;
    public Transform loseGroup;

    public Text winTxt;
    public Text loseTxt;

    public void Setup(bool isWin)
    {
        if (isWin)
        {
            winGroup.gameObject.SetActive(true);
            loseGroup.gameObject.SetActive(false);
            // With Wave at 7 the text reads 6.
            winTxt.text = (Singleton<BattleCenter>.Instance.BattleData.Wave - 1).ToString();
        }
        else
        {
            winGroup.gameObject.SetActive(false);
            loseGroup.gameObject.SetActive(true);
            loseTxt.text = (Singleton<BattleCenter>.Instance.BattleData.Wave - 1).ToString();
        }
    }

    public void OnClickContinueBtn()
    {
        Singleton<BattleCenter>.Instance.Continue();

        Close();
    }

    public void OnClickRestartBtn()
    {
        Singleton<BattleCenter>.Instance.Btn_Restart();

        Close();
    }

    public void OnClickStoreBtn()
    {
        RuntimePlatform runtimePlatform = Application.platform;

    }
}
