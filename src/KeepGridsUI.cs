/*
 * Sets up the keep-grid slots and their buttons. On first open it wraps each child of
 * keepGridsParent as a KeepGrid named by its index. Whenever the coin message arrives, it colors
 * the exp cost text by whether the player has enough gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepGridsUI : UIBase
{
    public Color usableColor;
    public Color disableColor;

    public Transform keepGridsParent;

    public BaseGridHandler sellGridHandler;

    public Text expCostTxt;

    public override void OnOpen()
    {
        base.OnOpen();
        // Skipped when KeepGrids already has entries, so reopening the UI does not add the slots
        // twice.
        if (Singleton<BattleCenter>.Instance.GridCenter.KeepGrids.Count <= 0)
        {
            for (int i = 0; i < keepGridsParent.childCount; i++)
            {
                Singleton<BattleCenter>.Instance.GridCenter.KeepGrids.Add(new KeepGrid(keepGridsParent.GetChild(i).GetComponent<BaseGridHandler>(), i.ToString()));
            }
        }

        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_PLAYER_COIN, ObserverRefreshCoin);
    }

    public override void OnClose()
    {
        base.OnClose();

        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_PLAYER_COIN, ObserverRefreshCoin);
    }

    private void ObserverRefreshCoin(params object[] msg)
    {
        // Gold of 5 or more shows usableColor; gold of 4 shows disableColor.
        expCostTxt.color = Singleton<BattleCenter>.Instance.BattleData.Gold >= 5 ? usableColor : disableColor;
    }

    public void OnClickShopBtn()
    {
        UIManager.OpenUI<ShopUI>();
    }

    public void OnClickAddExpBtn()
    {
        Singleton<BattleCenter>.Instance.Btn_AddExp();
    }
}
