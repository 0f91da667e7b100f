/*
 * Keeps the player HUD in step with BattleCenter's BattleData. Each refresh message has an
 * observer that reads the current values and rewrites the matching text or slider. The wait and
 * attack state messages swap the start button, wait image, timer and phase text. The reward-ad
 * group follows the NeedShowAD flag, which the wait state sets on every fourth wave and the
 * ad-reward message clears. Button handlers forward to BattleCenter, the message bus or UIManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatusUI : UIBase
{
    public RectTransform upGroup;
    public Text timeTxt;

    public Image waitImg;
    public Text waveTxt;
    public Button startFightBtn;

    public Transform showADGroup;

    public Slider expSlider;
    public Text levelTxt;
    public Text expTxt;

    public Slider hpSlider;
    public Text hpTxt;

    public Text phaseTxt;
    public Text coinTxt;
    public Text incomeTxt;

    private HandleMsgSystem m_handleMsgSystem;

    private bool m_isPadded = false;

    public override void OnOpen()
    {
        base.OnOpen();
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_PLAYER_EXP, ObserverRefreshExp);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_PLAYER_HP, ObserverRefreshHP);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_PLAYER_COIN, ObserverRefreshCoin);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_PLAYER_INCOME, ObserverRefreshIncome);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_BATTLE_ATTACK_TIME, ObserverRefreshTime);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_BATTLE_WAIT_TIME, ObserverRefreshTime);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_BATTLE_WAVE, ObserverRefreshWave);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_WAIT, ObserverEnterWaitState);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, ObserverQuitWaitState);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.ADS_REWARD_DONE, ObserverAdsRewardDone);

        // Shows 40 until the first time message arrives.
        timeTxt.text = "40";

        // Restores the ad group from the flag, so an offer that is still pending survives
        // reopening.
        showADGroup.gameObject.SetActive(Singleton<BattleCenter>.Instance.BattleData.NeedShowAD);
    }
    public override void OnClose()
    {
        base.OnClose();
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_PLAYER_EXP, ObserverRefreshExp);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_PLAYER_HP, ObserverRefreshHP);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_PLAYER_COIN, ObserverRefreshCoin);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_PLAYER_INCOME, ObserverRefreshIncome);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_BATTLE_ATTACK_TIME, ObserverRefreshTime);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_BATTLE_WAIT_TIME, ObserverRefreshTime);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_BATTLE_WAVE, ObserverRefreshWave);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_STATE_ENTER_WAIT, ObserverEnterWaitState);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, ObserverQuitWaitState);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.ADS_REWARD_DONE, ObserverAdsRewardDone);
    }

    private void Update()
    {
    }
    private void ObserverRefreshExp(params object[] msg)
    {
        levelTxt.text = Singleton<BattleCenter>.Instance.BattleData.Level.ToString();
        int level = Singleton<BattleCenter>.Instance.BattleData.Level;
        // Below level 10 the bar shows progress within the current level: start is the total exp
        // of the previous level (0 at level 0), and ExpLevels[level] is the total for the next.
        // With ExpLevels[1] = 10, ExpLevels[2] = 24 and Exp 17 at level 2, the bar shows 7/14 and
        // fills to 0.5.
        if (level < 10)
        {
            int start = 0;
            int battleExp = Singleton<BattleCenter>.Instance.BattleData.Exp;
            if (level > 0)
            {
                start = Singleton<BattleCenter>.Instance.BattleData.ExpLevels[level - 1];
            }
            int value = battleExp - start;
            int maxValue = Singleton<BattleCenter>.Instance.BattleData.ExpLevels[level] - start;
            expSlider.value = (float)value / maxValue;
            expTxt.text = value + "/" + maxValue;
        }
        else
        {
            // Level 10 and above shows a full bar with no text.
            expSlider.value = 1;
            expTxt.text = "";
        }
    }
    private void ObserverRefreshHP(params object[] msg)
    {
        // Hp 15 fills the slider to 0.5.
        hpSlider.value = Singleton<BattleCenter>.Instance.BattleData.Hp / 30f;
        hpTxt.text = Singleton<BattleCenter>.Instance.BattleData.Hp.ToString();
    }
    private void ObserverRefreshCoin(params object[] msg)
    {
        coinTxt.text = Singleton<BattleCenter>.Instance.BattleData.Gold.ToString();
        // Called here because income includes a term that depends on the current gold.
        ObserverRefreshIncome();
    }
    private void ObserverRefreshIncome(params object[] msg)
    {
        // Income is one more than what MathG.GetMaxValueInDic returns for the current wave from
        // LevelGolds, plus gold times GoldRate capped at 5. With a lookup of 3, Gold 40 and
        // GoldRate 0.1 that is 4 + min(4, 5) = 8, shown as +8.
        int incomeGold = MathG.GetMaxValueInDic(Singleton<BattleCenter>.Instance.BattleData.Wave, Singleton<BattleCenter>.Instance.BattleData.LevelGolds) + 1;
        incomeGold += Mathf.Min((int)(Singleton<BattleCenter>.Instance.BattleData.Gold * Singleton<BattleCenter>.Instance.BattleData.GoldRate), 5);
        incomeTxt.text = "+" + incomeGold;
    }
    private void ObserverRefreshTime(params object[] msg)
    {
        // The time message carries a float in msg[0].
        timeTxt.text = ((float)msg[0]).ToString();
    }
    private void ObserverRefreshWave(params object[] msg)
    {
        // The wave message carries the wave text as a string in msg[0], shown against the player's
        // EndWave.
        waveTxt.text = TextManager.GetText("UI_Wave") + " " + (string)msg[0] + "/" + GameDataManager.Instance.gameData.playerdata.EndWave;
    }
    private void ObserverEnterWaitState(params object[] msg)
    {
        startFightBtn.gameObject.SetActive(true);

        // Every fourth wave offers the reward ad
        if (Singleton<BattleCenter>.Instance.BattleData.Wave % 4 == 0)
        {
            Singleton<BattleCenter>.Instance.BattleData.NeedShowAD = true;
        }
        ShowADGroup();

        waitImg.gameObject.SetActive(true);
        timeTxt.gameObject.SetActive(false);

        phaseTxt.text = TextManager.GetText("UI_WaitState");
    }
    private void ObserverQuitWaitState(params object[] msg)
    {
        startFightBtn.gameObject.SetActive(false);

        waitImg.gameObject.SetActive(false);
        timeTxt.gameObject.SetActive(true);

        phaseTxt.text = TextManager.GetText("UI_FightState");
    }
    private void ObserverAdsRewardDone(params object[] msg)
    {
        Singleton<BattleCenter>.Instance.BattleData.NeedShowAD = false;
        showADGroup.gameObject.SetActive(false);
    }

    #region BtnEvent
    public void OnClickStartFightBtn()
    {
        Singleton<BattleCenter>.Instance.ChangeBattleStage(eBattleStage.Attack);
    }

    public void OnClickShowRewardAds()
    {
        // Only asks for the ad; the group hides when ADS_REWARD_DONE comes back.
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.ADS_SHOW_REWARD);
    }

    public void OnClickSettingBtn()
    {
        UIManager.OpenUI<SettingUI>();
    }
    #endregion

    public void SetUpPadding(float padding)
    {
        m_isPadded = true;
        // Moves the top edge of upGroup down by padding; the x of offsetMax is taken from
        // offsetMin.x.
        upGroup.offsetMax = new Vector2(upGroup.offsetMin.x, -padding);
    }

    public void ShowADGroup()
    {
        showADGroup.gameObject.SetActive(Singleton<BattleCenter>.Instance.BattleData.NeedShowAD);
    }
}
