/*
 * Runs the between-rounds stage. On entry it pays income and one experience point, re-places the
 * player's roles, refreshes the shop unless it was locked, and replaces the enemy team with the
 * wave's line-up scaled by difficulty. It then tells the UI to refresh; the shop window opens 1.25
 * seconds after the stage starts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 等待阶段
/// </summary>
public class WaitStage : BattleStage
{
    /// <summary>
    /// Seconds since the stage began, counted only until the shop opens so that it opens once.
    /// </summary>
    private float stageTime;
    public override void OnStageEnd()
    {
        
    }

    public override void OnStageStart()
    {
        ///显示状态
        UIManager.OpenUI<PlayerStatusUI>();

        ///获取金币
        int getGold = Mathf.FloorToInt(Singleton<BattleCenter>.Instance.BattleData.Gold * Singleton<BattleCenter>.Instance.BattleData.GoldRate);
        // Income is floor(Gold x GoldRate) plus the LevelGolds amount for the wave. On a win it
        // adds the WinGolds amount for WinCount and 1 more; on a loss it adds the LoseGolds amount
        // for LoseCount. Each amount is looked up through GetMaxValueInDic.
        getGold += MathG.GetMaxValueInDic(Singleton<BattleCenter>.Instance.BattleData.Wave, Singleton<BattleCenter>.Instance.BattleData.LevelGolds);
        if (Singleton<BattleCenter>.Instance.BattleData.LastWin)
        {
            getGold += MathG.GetMaxValueInDic(Singleton<BattleCenter>.Instance.BattleData.WinCount, Singleton<BattleCenter>.Instance.BattleData.WinGolds);
            getGold++;
        }
        else
        {
            getGold += MathG.GetMaxValueInDic(Singleton<BattleCenter>.Instance.BattleData.LoseCount, Singleton<BattleCenter>.Instance.BattleData.LoseGolds);
        }
        // Income is capped so Gold does not pass 100. With Gold 95 and income 9 only 5 is paid,
        // and Gold already above 100 gets 0.
        if (getGold + Singleton<BattleCenter>.Instance.BattleData.Gold > 100)
        {
            getGold = Mathf.Max(0, 100 - Singleton<BattleCenter>.Instance.BattleData.Gold);
        }
        Singleton<BattleCenter>.Instance.AddCoin(getGold);

        ///获取经验
        Singleton<BattleCenter>.Instance.AddExp(1);

        ///初始化角色
        foreach (var grid in Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids)
        {
            if (grid.Item != null)
            {
                // Each occupied player grid is handed its own role again through OnItemInit.
                grid.OnItemInit(grid.Item);
            }
        }

        ///刷新商店
        if (!Singleton<BattleCenter>.Instance.BattleData.Locked)
        {
            Singleton<BattleCenter>.Instance.FreshShop();
        }
        else
        {
            // A lock keeps the current shop for one round only.
            Singleton<BattleCenter>.Instance.BattleData.Locked = false;
        }

        ///生成怪物
        foreach (var grid in Singleton<BattleCenter>.Instance.GridCenter.EnemyGrids)
        {
            // The previous enemies are removed from the enemy grids before the new team is placed.
            if (grid.Item != null)
            {
                grid.OnItemExit();
            }
        }
        List<BattleEnemyCreator.EnemyCreateData> enemyList = Singleton<BattleCenter>.Instance.Creator.CreateEnemyTeamByWave(Singleton<BattleCenter>.Instance.BattleData.Wave);
        for (int i = 0; i < enemyList.Count; ++i)
        {
            Role role = new Role();
            // The role config Id is the enemy's Name and Star joined by an underscore.
            role.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", enemyList[i].Name + "_" + enemyList[i].Star));

            ///根据难度刷新属性
            float ratio = (85f + Singleton<BattleCenter>.Instance.BattleData.Wave) / 100f;
            ratio = Mathf.Min(ratio, 1.2f);

            role.PropertyGroup.Propertys[PropertyType.Health] = Mathf.Round(role.PropertyGroup.Propertys[PropertyType.Health] * ratio);
            // Dynamic health is set to the scaled Health value, so the enemy starts matching its
            // new maximum.
            role.PropertyGroup.DynamicPropertys[PropertyType.Health] = role.PropertyGroup.Propertys[PropertyType.Health];
            role.PropertyGroup.Propertys[PropertyType.Attack] = Mathf.Round(role.PropertyGroup.Propertys[PropertyType.Attack] * ratio);
            // Position indexes EnemyGrids directly.
            var grid = Singleton<BattleCenter>.Instance.GridCenter.EnemyGrids[enemyList[i].Position];
            grid.OnItemInit(role);
        }

        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_EXP);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_TEAMCOUNT);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_COIN);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_INCOME);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_BATTLE_WAVE, Singleton<BattleCenter>.Instance.BattleData.Wave.ToString());
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_STATE_ENTER_WAIT);
        stageTime = 0;
    }

    public override void OnStageUpdate()
    {
        if (stageTime < 1.25f)
        {
            stageTime += Time.deltaTime;
            if (stageTime >= 1.25f)
            {
                UIManager.OpenUI<ShopUI>();
            }
        }
    }
}
