/*
 * Player-side grid cell holding a Role. Placing a role stores its config id in the BattleData slot
 * matching this grid's index, builds its model (after a card-move when the role has a card) and
 * adds it to the battle's player roles; removal undoes these steps. When a placed role's config
 * names a Next role that exists and two other player grids hold the same role id, the three merge
 * into one Next role on this grid. Grid nodes are toggled by message observers registered in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleGrid : BaseGrid {
    public BattleGrid(BaseGridHandler g, string k) : base(g, k) {
        FixedPos = new Vector3(0, 0.5f, 0);

        // Node 0 follows the battle show and hide messages; node 1 is turned on by OnGridCheck and
        // off by the message it sends first, so only the latest checked grid keeps it on.
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_SHOW_GRID, msg => { g.GetNode(0).gameObject.SetActive(true); });
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_HIDE_GRID, msg => { g.GetNode(0).gameObject.SetActive(false); });

        Singleton<MsgManager>.Instance.AddObserver("清空检查格子", msg => { g.GetNode(1).gameObject.SetActive(false); });
    }

    //初始化物体数据
    public override void OnItemInit(object item) {
        base.OnItemInit(item);

        Role role = (Role)Item;

        // The grid's index in PlayerGrids is its slot in BattleData.PlayerRoles, so both must keep
        // the same order.
        int index = Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids.IndexOf(this);
        Singleton<BattleCenter>.Instance.BattleData.PlayerRoles[index] = role.Config.Id;
        if(role.Card != null) {
            // With a card, model creation is deferred: InitRoleModel is passed as the callback for
            // when the card reaches this grid.
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.MOVE_ROLE_CARD_TO_GRID, role.Card.transform, this, (Action)InitRoleModel);
        } else {
            InitRoleModel();
        }
    } 

    public override void OnGridClick() {
        base.OnGridClick();
        if(Item!=null) {
            Role role = (Role)Item;
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.SHOW_ROLE_DETAIL, role);
        }
    }

    //拖拽网格
    public override void OnGridEnter(BaseGrid grid) {
        object item = grid.Item;
        // Occupied target: the two grids swap roles, with both exits done before either grid is
        // filled again.
        if(Item != null) {
            object ownItem = Item;
            OnItemExit();

            if(grid is KeepGrid) {
                ((Role)ownItem).CreatCard(Grid.transform.position, false);
            }

            grid.OnItemExit();
            grid.OnItemInit(ownItem);
            OnItemInit(item);
        } else {
            grid.OnItemExit();
            OnItemInit(item);
        }
    }

    //物体退出网格
    public override void OnItemExit() {
        // Casts without a null check, so this must only be called while the grid holds a role.
        Role role = (Role)Item;
        Item = null;
        Singleton<BattleCenter>.Instance.PlayerRoles.Remove(role);
        if(role.Model != null) {
            BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_PickUp", role.Model);
        }

        // Throttled, so several exits in a row, such as the three in a merge, play one miss sound
        // per 0.2 s.
        Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_Miss", 0.2f);

        role.DestroyModel();
        role.OnDestory?.Invoke();
        // Clears this grid's BattleData slot so the saved team matches the board.
        int index = Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids.IndexOf(this);
        Singleton<BattleCenter>.Instance.BattleData.PlayerRoles[index] = null;
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_TEAMCOUNT);
    }

    //初始化role模型
    void InitRoleModel() {
        Role role = (Role)Item;
        role.InitModel(Grid.transform.position + FixedPos, Grid.transform.rotation);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_INFO, InfoType.PlayerLifeBar, role.Model.transform, role);
        role.Camp = eCamp.Player;
        if(!Singleton<BattleCenter>.Instance.PlayerRoles.Contains(role)) {
            Singleton<BattleCenter>.Instance.PlayerRoles.Add(role);
        }
        string next = role.Config.GetData("Next");
        if(Singleton<GameCenter>.Instance.HasConfig("role", next)) {
            List<BaseGrid> grids = new List<BaseGrid>();
            grids.Add(this);
            // Collects other grids holding the same config id; this grid is entry 0, so finding
            // two partners reaches the count of three.
            foreach(var grid in Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids) {
                if(grid.Item!= null && grid!=this) {
                    if(((Role)grid.Item).Config.Id == role.Config.Id) {
                        grids.Add(grid);
                    }
                    if(grids.Count >= 3) {
                        break;
                    }        
                }
            }
            if(grids.Count >= 3) {
                Debug.Log("合成高级卡片");
                // The two partners and this role leave their grids and the Next role is placed
                // here; OnItemInit runs this method again, so three Next roles can merge in turn.
                Role newRole = new Role();
                newRole.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", next));

                Role role1 = (Role)grids[1].Item;
                Role role2 = (Role)grids[2].Item;

                BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_BuildMiss", role1.Model);
                BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_BuildMiss", role2.Model);

                grids[1].OnItemExit();
                grids[2].OnItemExit();

                OnItemExit();
                role.DestroyModel();
                OnItemInit(newRole);
                // newRole has no model left when it merged again in OnItemInit.
                if (newRole.Model != null) {
                    BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_LevelUp", newRole.Model);
                }
                // Clears the miss throttle left by the exits above, then marks level-up as active
                // so the born sound below is skipped.
                if (Singleton<AudioManager>.Instance.CheckAudioSingle("Battle_Miss")) {
                    Singleton<AudioManager>.Instance.StopAudioSingle("Battle_Miss");
                }
                Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_LevelUp", 0.2f);
            }
        }
        if (!Singleton<AudioManager>.Instance.CheckAudioSingle("Battle_LevelUp")) {
            Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_Born", 0.2f);
        }
        // After a merge this role's model has been destroyed, so no born effect is spawned for it.
        if (role.Model != null) {
            BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_Born", role.Model);
        }
        role.CanReap = false;
        role.PropertyGroup.ResetPropertys();
        role.PropertyGroup.ResetDynamicPropertys();
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_TEAMCOUNT);
    }

    /// <summary>
    /// Sends the clear message first so every grid turns its node off, then turns this one's on.
    /// </summary>
    public override void OnGridCheck() {
        Singleton<MsgManager>.Instance.SendMessage("清空检查格子");
        Grid.GetNode(1).gameObject.SetActive(true);
    }
}
