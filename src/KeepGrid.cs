/*
 * Bench slot that holds a role as a card rather than a model, mirroring its contents into
 * BattleData.KeepRoles by the slot's index in KeepGrids. Placing a role creates its card if
 * needed, destroys its model, clears its camp and animates the card into place. Once the card
 * arrives, three benched copies of the same role are merged into the role named by the config's
 * Next entry. Drops onto the slot swap with any role already there, and the slot shows a hover
 * marker that a shared message hides.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色保存槽
/// </summary>
public class KeepGrid : BaseGrid
{
    public KeepGrid(BaseGridHandler g, string k) : base(g, k)
    {
        // Node 0 is the hover marker; each keep grid hides it when the clear-check message is
        // sent.
        Singleton<MsgManager>.Instance.AddObserver("清空检查格子", (object[] msg) => 
        {
            g.GetNode(0).gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 保存字典
    /// </summary>
    public override void OnItemInit(object item)
    {
        base.OnItemInit(item);
        Role role = (Role)Item;
        int index = Singleton<BattleCenter>.Instance.GridCenter.KeepGrids.IndexOf(this);
        Singleton<BattleCenter>.Instance.BattleData.KeepRoles[index] = role.Config.Id;
        if (role.Card == null)
        {
            role.CreatCard(Grid.transform.position, true);
        }
        // The upgrade check runs in the arrival callback, so merging waits until the card has
        // reached this slot.
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.MOVE_ROLE_CARD_TO_GRID, role.Card.transform, this, new System.Action(() =>
        {
            role.Card.transform.SetParent(Grid.transform);
            role.Card.transform.localPosition = Vector3.zero;
            CheckUpgradeRoles();
        }));
        role.DestroyModel();
        role.Camp = eCamp.None;
    }

    /// <summary>
    /// 寻找可以合体的高级卡
    /// </summary>
    private void CheckUpgradeRoles()
    {
        Role role = (Role)Item;
        string nextId = role.Config.GetData("Next");

        // No merge is attempted when the Next entry names no role config.
        if (Singleton<GameCenter>.Instance.HasConfig("role", nextId))
        {
            List<BaseGrid> upgrades = new List<BaseGrid>();
            upgrades.Add(this);
            BaseGrid receiver = null;
            // KeepGrids is scanned in order. The receiver is the first slot holding the same
            // config Id, which may be this one, and up to two other matches join upgrades. For
            // example, if this slot is 4 and slots 1 and 3 match, upgrades is 4, 1, 3 and slot 1
            // receives the merged role.
            foreach (var grid in Singleton<BattleCenter>.Instance.GridCenter.KeepGrids)
            {
                if (grid.Item != null)
                {
                    if (((Role)grid.Item).Config.Id == role.Config.Id)
                    {
                        if (receiver == null)
                        {
                            receiver = grid;
                        }
                        if (grid != this)
                        {
                            upgrades.Add(grid);
                        }
                    }
                    if (upgrades.Count >= 3)
                    {
                        break;
                    }
                }
            }
            if (upgrades.Count >= 3)
            {
                Debug.Log("合成高级卡片");
                Role newRole = new Role();
                newRole.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", nextId));
                Role role1 = (Role)upgrades[1].Item;
                Role role2 = (Role)upgrades[2].Item;
                role1.DestroyCard();
                role2.DestroyCard();
                role.DestroyCard();
                upgrades[1].OnItemExit();
                upgrades[2].OnItemExit();
                OnItemExit();
                // Placing the merged role runs OnItemInit again, so three merged copies can merge
                // further once its card arrives.
                receiver.OnItemInit(newRole);
                Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_LevelUp", 0.2f);
            }
        }
    }

    /// <summary>
    /// 拖出--删除目标Grid的Item--交换放置位
    /// </summary>
    /// <param name="grid"></param>
    public override void OnGridEnter(BaseGrid grid)
    {
        // The source is emptied first so that, if this slot is occupied, its role can be swapped
        // into the source grid. A role coming from a BattleGrid is given a card at that grid's
        // position first.
        var backItem = grid.Item;
        grid.OnItemExit();
        Role role = (Role)backItem;
        if (grid is BattleGrid)
        {
            role.CreatCard(grid.Grid.transform.position, false);
        }

        if (Item != null)
        {
            var item = Item;
            OnItemExit();
            grid.OnItemInit(item);
        }

        OnItemInit(backItem);
    }

    /// <summary>
    /// 保存字典
    /// </summary>
    public override void OnItemExit()
    {
        Item = null;
        int index = Singleton<BattleCenter>.Instance.GridCenter.KeepGrids.IndexOf(this);
        Singleton<BattleCenter>.Instance.BattleData.KeepRoles[index] = null;
    }

    /// <summary>
    /// 格子确认
    /// </summary>
    public override void OnGridCheck()
    {
        // Every other marker is hidden first so only this slot's marker shows.
        Singleton<MsgManager>.Instance.SendMessage("清空检查格子");
        Grid.GetNode(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// 格子点击--角色法术详情
    /// </summary>
    public override void OnGridClick()
    {
        // The detail message is sent only when the slot holds a role.
        base.OnGridClick();
        if (Item != null)
        {
            Role role = (Role)Item;
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.SHOW_ROLE_DETAIL, role);
        }
    }
}
