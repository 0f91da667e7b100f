/*
 * Enemy-side grid cell: placing a role builds its model if needed, shows an enemy life bar, sets
 * its camp to Monster and adds it to the battle's enemy roles; removing it destroys its card and
 * model and takes it out of that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGrid : BaseGrid {
    public EnemyGrid(BaseGridHandler g, string k) : base(g, k) {
        FixedPos = new Vector3(0, 0.5f, 0);
    }

    //初始化物体数据
    public override void OnItemInit(object item) {
        base.OnItemInit(item);
        Item = item;
        Role role = (Role)Item;
        
        // A role that already has a model keeps it instead of getting a new one here.
        if(role.Model == null) {
            role.InitModel(Grid.transform.position + FixedPos, Grid.transform.rotation);
        }

        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_INFO, InfoType.EnemyLifeBar, role.Model.transform, role);
        role.Camp = eCamp.Monster;
        Singleton<BattleCenter>.Instance.EnemyRoles.Add(role);
    }

    public override void OnGridClick() {
        base.OnGridClick();
        if(Item != null) {
            Role role = (Role)Item;
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.SHOW_ROLE_DETAIL, role);
        }
    }

    //物体退出网格
    public override void OnItemExit() {
        Role role = (Role)Item;
        if (role.Card != null) {
            UnityEngine.Object.Destroy(role.Card);
        }

        if (role.Model != null) {
            role.DestroyModel();
            // OnDestory is only invoked when a model existed.
            role.OnDestory?.Invoke();
        }
        Item = null;

        Singleton<BattleCenter>.Instance.EnemyRoles.Remove(role);
    }
}
