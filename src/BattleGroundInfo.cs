/*
 * Drives the battlefield HUD: a team-size counter that is visible only in the waiting phase, and
 * the sell panel with its price. Start hides the sell panel, creates the shared SellGrid if
 * BattleCenter has none, and paints the counter. It then subscribes five message handlers, which
 * OnDestroy removes using the same delegates.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleGroundInfo : MonoBehaviour
{
    public Transform roleCountGroup;
    public SellGridHandler sellGroup;
    public Text curTxt, maxTxt;
    public Text priceTxt;

    private void Start()
    {
        sellGroup.gameObject.SetActive(false);
        if (Singleton<BattleCenter>.Instance.GridCenter.SellGrid == null)
        {
            // The SellGrid is stored on the grid center, so a later instance finds it non-null and
            // skips creating another.
            Singleton<BattleCenter>.Instance.GridCenter.SellGrid = new SellGrid(sellGroup, "0");
        }
        // Called directly with null so the counter is correct before any REFRESH_PLAYER_TEAMCOUNT
        // arrives; the handler ignores its argument.
        ObserverRefreshTeamCount(null);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_WAIT, ObserverEnterWaitState);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, ObserverQuitWaitState);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_PLAYER_TEAMCOUNT, ObserverRefreshTeamCount);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_SHOW_GRID, ObserverShowGrid);
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_HIDE_GRID, ObserverHideGrid);
    }

    private void OnDestroy()
    {
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_STATE_ENTER_WAIT, ObserverEnterWaitState);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, ObserverQuitWaitState);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_PLAYER_TEAMCOUNT, ObserverRefreshTeamCount);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_SHOW_GRID, ObserverShowGrid);
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.BATTLE_HIDE_GRID, ObserverHideGrid);
    }

    private void ObserverEnterWaitState(object[] msg)
    {
        roleCountGroup.gameObject.SetActive(true);
    }

    private void ObserverQuitWaitState(object[] msg)
    {
        roleCountGroup.gameObject.SetActive(false);
    }

    private void ObserverRefreshTeamCount(object[] msg)
    {
        var cur = Singleton<BattleCenter>.Instance.PlayerRoles.Count;
        // The battle level acts as the team cap. Example: 4 roles at level 3 turns the count
        // half-transparent red, while 3 roles at level 3 stays half-transparent white.
        var teamMax = Singleton<BattleCenter>.Instance.BattleData.Level;
        curTxt.text = cur.ToString();
        curTxt.color = cur > teamMax ? new Color(1, 0, 0, 0.5f) : new Color(1, 1, 1, 0.5f);
        maxTxt.text = teamMax.ToString();
    }

    private void ObserverShowGrid(object[] msg)
    {
        sellGroup.gameObject.SetActive(true);
        // msg must hold at least one element; anything that is not a Role shows a price of 0.
        var role = msg[0] as Role;
        if (role != null)
        {
            priceTxt.text = Singleton<BattleCenter>.Instance.GetSellPrice(role).ToString();
        }
        else
        {
            priceTxt.text = "0";
        }
        
    }

    private void ObserverHideGrid(object[] msg)
    {
        sellGroup.gameObject.SetActive(false);
    }
}
