/*
 * Container aspect that wires ad callbacks and battle UI messages. OnStart sets the ad callbacks,
 * requests a reward video and adds one observer per message; OnDestroy clears the same callbacks
 * and removes the same observers. Observers open or reuse UIs and unpack positional object arrays.
 * After a reward video finishes, another is requested, and a granted reward is reported to the
 * BattleCenter and broadcast.
 */
using System;
using UnityEngine;
public class HandleMsgSystem : Aspect, IStart, IDestroy
{
    /// <summary>
    /// Set only by the banner branch of OnAdsLoaded; nothing here resets it to false.
    /// </summary>
    public bool IsBannerLoaded { get; private set; }
    public bool IsRewardLoaded { get; private set; }
    public void OnStart()
    {
        // Plain assignment replaces any handlers already set on Ads rather than adding to them.
        Ads.OnAdsFinished = OnAdsFinished;
        Ads.OnAdsLoaded = OnAdsLoaded;
        // Preloads a reward video so one can be ready when ADS_SHOW_REWARD arrives.
        Ads.RequestAds(Ads.AdsType.rewardVideo);
        // Method groups are passed here and again in OnDestroy, so removal finds matching
        // handlers.
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.SHOW_ROLE_DETAIL, ObserverShowRoleDetail);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, ObserverShowFightStart);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_WAIT, ObserverShowTurnStart);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.POSITION_ROLE_CARD, ObserverPositionRoleCard);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.MOVE_ROLE_CARD_TO_GRID, ObserverMoveCardToGrid);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.ADS_SHOW_REWARD, ObserverShowRewardAds);
    }
    public void OnDestroy()
    {
        // Nulling the callbacks stops ad results from reaching this aspect after the battle is
        // torn down.
        Ads.OnAdsFinished = null;
        Ads.OnAdsLoaded = null;
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.SHOW_ROLE_DETAIL, ObserverShowRoleDetail);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, ObserverShowFightStart);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_STATE_ENTER_WAIT, ObserverShowTurnStart);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.POSITION_ROLE_CARD, ObserverPositionRoleCard);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.MOVE_ROLE_CARD_TO_GRID, ObserverMoveCardToGrid);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.ADS_SHOW_REWARD, ObserverShowRewardAds);
    }
    // Observer Detail
    private void ObserverShowRoleDetail(object[] data)
    {
        // The message payload's first element must be the Role to show.
        UIManager.OpenUI<RoleDetailUI>().Setup((Role)data[0]);
    }
    private void ObserverShowFightStart(object[] data)
    {
        // Fight start opens FightStartUI with false; turn start below opens it with true.
        UIManager.OpenUI<FightStartUI>().Setup(false);
    }
    private void ObserverShowTurnStart(object[] data)
    {
        UIManager.OpenUI<FightStartUI>().Setup(true);
    }
    private void ObserverMoveCardToGrid(object[] data)
    {
        BattleEffectUI ui;
        // Reuses the effect UI if it is open and opens it otherwise, so the card move always has a
        // UI.
        if (UIManager.CheckUI<BattleEffectUI>())
            ui = UIManager.GetUI<BattleEffectUI>();
        else
            ui = UIManager.OpenUI<BattleEffectUI>();
        // Payload layout: card transform, destination grid, and an Action passed on to the UI.
        ui.MoveRoleCardToGrid((Transform)data[0], (BaseGrid)data[1], (Action)data[2]);
    }
    private void ObserverPositionRoleCard(object[] data)
    {
        BattleEffectUI ui;
        if (UIManager.CheckUI<BattleEffectUI>())
            ui = UIManager.GetUI<BattleEffectUI>();
        else
            ui = UIManager.OpenUI<BattleEffectUI>();
        // Payload layout: card transform, target position, and a bool flag for the UI.
        ui.PositonRoleCard((Transform)data[0], (Vector3)data[1], (bool)data[2]);
    }
    private void ObserverShowRewardAds(object[] data)
    {
        Ads.ShowAds(Ads.AdsType.rewardVideo);
    }

    public void OnAdsFinished(Ads.AdsType _type, string argType = null, double argAmount = 0d)
    {
        if (Ads.AdsType.rewardVideo == _type)
        {
            // A new reward video is requested after every finish, whether or not a reward was
            // granted.
            Ads.RequestAds(Ads.AdsType.rewardVideo);
            // A non-null argType is treated as a granted reward; without it, nothing is reported.
            if (null != argType)
            {
                // The BattleCenter is updated before the broadcast, so listeners of
                // ADS_REWARD_DONE see the new state.
                Singleton<BattleCenter>.Instance.WatchAdsDone();
                Singleton<MsgManager>.Instance.SendMessage(MsgDefine.ADS_REWARD_DONE);
            }
        }
    }

    public void OnAdsLoaded(Ads.AdsType _type, string argType = null, double argAmount = 0d)
    {
        switch (_type)
        {
            case Ads.AdsType.banner:
                {
                    IsBannerLoaded = true;
                    if (UIManager.CheckUI<PlayerStatusUI>())
                    {
                        // When a banner loads while PlayerStatusUI is open, that UI gets 85 of
                        // padding.
                        UIManager.GetUI<PlayerStatusUI>().SetUpPadding(85f);
                    }
                }
                break;
            case Ads.AdsType.rewardVideo:
                IsRewardLoaded = true;
                break;
        }
    }
}
