/*
 * Sells any role dropped on it: the role leaves its source grid, a card is made there and moved
 * here, and the sale and effect run when the move finishes.
 */
using UnityEngine;
using System;

public class SellGrid : BaseGrid {
    public SellGrid(BaseGridHandler g, string k) : base(g, k) {
        Singleton<MsgManager>.Instance.AddObserver("清空检查格子", msg => { g.GetNode(0).gameObject.SetActive(false); });
    }

    //拖拽网格
    public override void OnGridEnter(BaseGrid grid) {
        Role role = (Role)grid.Item;
        grid.OnItemExit();

        // The last CreatCard argument is true only when the source is a KeepGrid.
        if(grid is KeepGrid) {
            role.CreatCard(grid.Grid.transform.position, true);
        } else {
            role.CreatCard(grid.Grid.transform.position, false);
        }
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.MOVE_ROLE_CARD_TO_GRID, role.Card.transform, this, (Action)(() => {
            Singleton<BattleCenter>.Instance.SellGrid(role);
            BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_BuildMiss", Grid.transform.position, Quaternion.identity);

        }));
    }

    public override void OnGridCheck() {

        base.OnGridCheck();

        // Clears every grid's node first, leaving only this one's on.
        Singleton<MsgManager>.Instance.SendMessage("清空检查格子");
        Grid.GetNode(0).gameObject.SetActive(true);
    }
}
