/*
 * Runs one battle session as a singleton. It holds the player, enemy and dying role lists, drives
 * a stage machine over Wait, Attack and Result, and keeps gold, experience, health and shop offers
 * in a BattleData stored inside the game save. StartBattle clears the board, restores roles from a
 * saved BattleData or attaches a new one, builds the enemy creator and enters Wait. Update ticks
 * the current stage, updates live roles during Attack, moves dead ones to DyingRoles until they
 * can be reaped, and switches to Result once either side is empty. BattleEnemyCreator and
 * FreshShop both replay seeded random draws and restore Unity's global random state afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleCenter : Singleton<BattleCenter>
{

    /// <summary>
    /// One stage object per eBattleStage; ChangeBattleStage and Update index it by CurrentStage, so
    /// CurrentStage must be one of these three keys or the lookup throws.
    /// </summary>
    private Dictionary<eBattleStage, BattleStage> m_battleStages;
    public List<Role> PlayerRoles;
    public List<Role> EnemyRoles;
    /// <summary>
    /// Roles taken out of play after death; they keep updating here until CanReap, then their model
    /// is destroyed.
    /// </summary>
    public List<Role> DyingRoles;

    public eBattleStage CurrentStage { get; set; }
    public BattleData BattleData { get; set; }
    public GridCenter GridCenter { get; set; }
    public BattleEnemyCreator Creator { get; private set; }

    /// <summary>
    /// Returns a copy of the opposing side's list, so callers can edit it while Update removes from
    /// the originals; any camp other than Player, Monster included, gets PlayerRoles.
    /// </summary>
    public List<Role> GetTargetRoles(eCamp camp)
    {
        if (camp == eCamp.Player)
        {
            return new List<Role>(EnemyRoles);
        }
        else
        {
            return new List<Role>(PlayerRoles);
        }
    }

    /// <summary>
    /// Copy of the caller's own side; any camp other than Player gets EnemyRoles.
    /// </summary>
    public List<Role> GetFriendRoles(eCamp camp)
    {
        if (camp == eCamp.Player)
        {
            return new List<Role>(PlayerRoles);
        }
        else
        {
            return new List<Role>(EnemyRoles);
        }
    }

    public BattleCenter()
    {
        m_battleStages = new Dictionary<eBattleStage, BattleStage>
        {
            { eBattleStage.Wait, new WaitStage() },
            { eBattleStage.Attack, new AttackStage() },
            { eBattleStage.Result, new ResultStage() },
        };
        GridCenter = new BattleGridCenter();

        PlayerRoles = new List<Role>();
        EnemyRoles = new List<Role>();
        DyingRoles = new List<Role>();
    }

    //全新游戏
    public void StartBattle()
    {
        PlayerRoles.Clear();
        EnemyRoles.Clear();
        DyingRoles.Clear();
        BattleMono.GetSystem<ProjectileSystem>().ClearProjectiles();

        // Destroys models and cards on the player, enemy and keep cells; the loop below then goes
        // over every named cell in Grids and treats any item left there as a Role.
        GridCenter.Clear();

        foreach (BaseGrid grid in GridCenter.Grids.Values)
        {
            if (grid.Item != null)
            {
                Role role = (Role)grid.Item;
                role.DestroyModel();
                if (role.Card != null)
                {
                    UnityEngine.Object.Destroy(role.Card);
                }
                grid.OnItemExit();
            }
        }

        //初始化数据
        GameDataManager.Instance.Load();
        //先判断是不是有存档
        if (GameDataManager.Instance.gameData.playerdata.BattleData != null)
        {
            //游戏中的话加载游戏战斗数据
            BattleData = GameDataManager.Instance.gameData.playerdata.BattleData;

            // Slot i maps to PlayerGrids[i], so PlayerGrids needs at least as many cells as the
            // saved array has slots; null or empty ids mark empty slots.
            for (int i = 0; i < BattleData.PlayerRoles.Length; i++)
            {
                if (BattleData.PlayerRoles[i] != null && BattleData.PlayerRoles[i] != "")
                {
                    Role playerRole = new Role();
                    // Player roles get no card here, unlike keep roles below, which get one at
                    // their cell handler's transform position.
                    playerRole.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", BattleData.PlayerRoles[i]));
                    GridCenter.PlayerGrids[i].OnItemInit(playerRole);
                }
            }
            for (int i = 0; i < BattleData.KeepRoles.Length; i++)
            {
                if (BattleData.KeepRoles[i] != null && BattleData.KeepRoles[i] != "")
                {
                    Role keepRole = new Role();
                    keepRole.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", BattleData.KeepRoles[i]));
                    keepRole.CreatCard(GridCenter.KeepGrids[i].Grid.transform.position, true);
                    GridCenter.KeepGrids[i].OnItemInit(keepRole);
                }
            }
        }
        else
        {
            // No saved battle: start fresh with a BattleData built from the string "1" and attach
            // it to the save, so later Save calls write it.
            BattleData = new BattleData(1.ToString());
            GameDataManager.Instance.gameData.playerdata.BattleData = BattleData;
        }

        // Setup reads EnemyRandomSeed from the save's BattleData, so this must come after
        // BattleData is loaded or attached above.
        Creator = new BattleEnemyCreator();
        Creator.Setup();

        // Overwriting first means whatever stage ran before a restart gets no OnStageEnd; Wait is
        // then ended and started once by the call below.
        CurrentStage = eBattleStage.Wait;
        ChangeBattleStage(eBattleStage.Wait);

        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_HP);
    }

    /// <summary>
    /// The old stage ends before CurrentStage changes and the new one starts after; switching to
    /// the same stage still runs both hooks.
    /// </summary>
    public void ChangeBattleStage(eBattleStage stage)
    {
        m_battleStages[CurrentStage].OnStageEnd();
        CurrentStage = stage;
        m_battleStages[CurrentStage].OnStageStart();
    }

    public void Update()
    {
        // The ?. only guards a null stored stage; a missing key still throws.
        m_battleStages[CurrentStage]?.OnStageUpdate();

        if (CurrentStage == eBattleStage.Attack)
        {
            // Dead roles are removed by swap-with-last: the last role moves into slot i and i is
            // decremented, so the moved role is checked in the same pass and list order is not
            // kept. Example: [A,B,C] with B dead becomes [A,C], and C is checked next.
            for (int i = 0; i < PlayerRoles.Count; i++)
            {
                Role role = PlayerRoles[i];
                if (role.PropertyGroup.IsDead)
                {
                    DyingRoles.Add(role);
                    PlayerRoles[i--] = PlayerRoles[PlayerRoles.Count - 1];
                    PlayerRoles.RemoveAt(PlayerRoles.Count - 1);
                }
                else
                {
                    role.Update();
                }
            }

            // Same swap removal for enemies, run after all player roles have updated this frame.
            for (int i = 0; i < EnemyRoles.Count; i++)
            {
                Role role = EnemyRoles[i];
                if (role.PropertyGroup.IsDead)
                {
                    DyingRoles.Add(role);
                    EnemyRoles[i--] = EnemyRoles[EnemyRoles.Count - 1];
                    EnemyRoles.RemoveAt(EnemyRoles.Count - 1);
                }
                else
                {
                    role.Update();
                }
            }
        }

        // Dying roles update until CanReap; then the model is destroyed and the role dropped by
        // the same swap removal.
        for (int i = 0; i < DyingRoles.Count; i++)
        {
            Role role = DyingRoles[i];
            if (role.CanReap)
            {
                role.DestroyModel();
                DyingRoles[i--] = DyingRoles[DyingRoles.Count - 1];
                DyingRoles.RemoveAt(DyingRoles.Count - 1);
            }
            else
            {
                DyingRoles[i].Update();
            }
        }

        // Checked after this frame's removals, so a side whose last role died this frame triggers
        // Result; both sides empty triggers it too.
        if (CurrentStage == eBattleStage.Attack)
        {
            if (PlayerRoles.Count <= 0 || EnemyRoles.Count <= 0)
            {
                ChangeBattleStage(eBattleStage.Result);
            }
        }
    }

    /// <summary>
    /// Any role still in EnemyRoles means a loss, even if players also remain; an empty enemy list
    /// is a win, including when both sides are empty.
    /// </summary>
    public void BattleResult()
    {
        if (EnemyRoles.Count > 0)
        {
            // HP lost is the sum of the remaining enemies' Level values: two Level 2 enemies and
            // one Level 1 cost 5 HP, clamped at 0.
            int lose = 0;
            foreach (Role role in EnemyRoles)
            {
                lose += int.Parse(role.Config.GetData("Level"));
            }

            // A loss resets WinCount and extends LoseCount; the win branch does the reverse.
            BattleData.WinCount = 0;
            BattleData.LoseCount += 1;
            BattleData.Hp -= lose;
            if (BattleData.Hp < 0)
            {
                BattleData.Hp = 0;
            }
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_HP);

            foreach (Role role in EnemyRoles)
            {
                if (!role.PropertyGroup.IsDead)
                {
                    role.SetState(eActionState.Cheer);
                }
            }
            foreach (Role role in PlayerRoles)
            {
                if (!role.PropertyGroup.IsDead)
                {
                    role.SetState(eActionState.Idle);
                }
            }

            Singleton<AudioManager>.Instance.PlayOnce("Battle_Lose");

            BattleData.LastWin = false;
        }
        else
        {
            BattleData.LoseCount = 0;
            BattleData.WinCount += 1;

            foreach (Role role in PlayerRoles)
            {
                if (!role.PropertyGroup.IsDead)
                {
                    role.SetState(eActionState.Cheer);
                }
            }
            foreach (Role role in EnemyRoles)
            {
                if (!role.PropertyGroup.IsDead)
                {
                    role.SetState(eActionState.Idle);
                }
            }

            Singleton<AudioManager>.Instance.PlayOnce("Battle_Win");

            BattleData.LastWin = true;
        }

        // Wave advances on both outcomes and the save is written, so NextTurnCheck sees the new
        // wave.
        BattleData.Wave += 1;

        GameDataManager.Instance.Save();
    }

    /// <summary>
    /// At 0 HP the run ends and BattleData is replaced with a fresh one; past EndWave the win
    /// screen opens, EndWave rises by 5, BattleData is kept and the stage is left unchanged;
    /// otherwise play returns to Wait.
    /// </summary>
    public void NextTurnCheck()
    {
        if (BattleData.Hp <= 0)
        {
            GameLose();
            BattleData = new BattleData(1.ToString());
            GameDataManager.Instance.gameData.playerdata.BattleData = BattleData;
            GameDataManager.Instance.Save();
            return;
        }

        // With EndWave 10, the win screen appears once BattleResult has moved Wave from 10 to 11.
        if (BattleData.Wave > GameDataManager.Instance.gameData.playerdata.EndWave)
        {
            GameWin();
            GameDataManager.Instance.gameData.playerdata.EndWave += 5;
            GameDataManager.Instance.Save();
            return;
        }
        ChangeBattleStage(eBattleStage.Wait);
        DyingRoles.Clear();
    }

    public void GameWin()
    {
        var ui = UIManager.OpenUI<BattleResultUI>();
        ui.Setup(true);
    }

    public void GameLose()
    {
        var ui = UIManager.OpenUI<BattleResultUI>();
        ui.Setup(false);
    }

    /// <summary>
    /// Rolls five shop slots from a seed kept in the save, so the same seed and tables give the
    /// same offers; Unity's global random state is saved here and restored at the end so other
    /// random draws are not shifted.
    /// </summary>
    public void FreshShop()
    {
        var prestate = UnityEngine.Random.state;
        UnityEngine.Random.InitState(GameDataManager.Instance.gameData.playerdata.BattleData.ShopRandomSeed);

        for (var i = 0; i < 5; i++)
        {
            var level = 1;
            var ran = UnityEngine.Random.Range(0, 100);
            // ran (0 to 99) walks the weights for the current Level: each weight it meets or
            // exceeds is subtracted and raises the tier. Example: weights [70,25,5] and ran 80
            // give 80>=70, leaving 10 and tier 2; 10<25 stops, so tier 2.
            for (var j = 0; j < BattleData.Prioritys[BattleData.Level].Count; j++)
            {
                if (ran >= BattleData.Prioritys[BattleData.Level][j])
                {
                    ran -= (int)BattleData.Prioritys[BattleData.Level][j];
                    level++;
                }
                else
                {
                    break;
                }
            }
            var list = new List<string>();
            // Each id is repeated by its CardPool count, so ids are drawn in proportion to their
            // counts; if the tier's bag is empty, Range(0,0) returns 0 and list[0] throws.
            foreach (var key in BattleData.CardPool[level].Keys)
            {
                for (var j = 0; j < BattleData.CardPool[level][key]; j++)
                {
                    list.Add(key);
                }
            }

            var id = list[UnityEngine.Random.Range(0, list.Count)];
            BattleData.Shops[i] = id;

            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_SHOP_ITEM, i);
        }

        // The next seed comes from the random state after rolling and is stored in the save, so
        // the next refresh starts from a new seed.
        GameDataManager.Instance.gameData.playerdata.BattleData.ShopRandomSeed = UnityEngine.Random.state.GetHashCode();
        UnityEngine.Random.state = prestate;
        BattleData.Locked = false;
    }

    /// <summary>
    /// Returns to Wait from any other stage and clears dying roles; does nothing while already
    /// waiting.
    /// </summary>
    public void Continue()
    {
        if (CurrentStage != eBattleStage.Wait)
        {
            ChangeBattleStage(eBattleStage.Wait);
            DyingRoles.Clear();
        }
    }

    /// <summary>
    /// The fresh BattleData is attached and saved first, so StartBattle takes the saved-data branch
    /// with this new data instead of the old run.
    /// </summary>
    public void Btn_Restart()
    {
        BattleData = new BattleData(1.ToString());
        GameDataManager.Instance.gameData.playerdata.BattleData = BattleData;
        GameDataManager.Instance.Save();

        StartBattle();
    }

    public void Btn_AddExp()
    {
        if (RemoveCoin(5))
        {
            AddExp(5);
        }
    }

    public void Btn_FreshShop()
    {
        if (RemoveCoin(2))
        {
            FreshShop();
            UIManager.OpenUI<ShopUI>();
        }
    }

    /// <summary>
    /// Buys the shop offer into the first empty keep cell, at its Rare value in gold. The role is
    /// built before space or gold is checked, and gold is taken only once an empty cell is found;
    /// short gold returns right away after RemoveCoin has shown its tip.
    /// </summary>
    public void BuyGrid(int shopIndex, Vector3 pos)
    {
        Role role = new Role();
        Config config = Singleton<GameCenter>.Instance.GetConfig("role", BattleData.Shops[shopIndex]);
        role.OnInit(config);
        int cost = int.Parse(role.Config.GetData("Rare"));
        bool buy = false;

        foreach (BaseGrid grid in GridCenter.KeepGrids)
        {
            if (grid.Item == null)
            {
                if (!RemoveCoin(cost))
                {
                    return;
                }
                role.CreatCard(pos, true);
                grid.OnItemInit(role);

                BattleData.Shops[shopIndex] = null;
                Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_SHOP_ITEM, shopIndex);

                buy = true;
                break;
            }
        }
        // Reached only when every keep cell is occupied.
        if (!buy)
        {
            Singleton<MsgManager>.Instance.SendMessage("行为阻挡");
            UIManager.ShowTip(TextManager.GetText("UI_FullGrids"));
        }
    }

    /// <summary>
    /// Level 1 sells for its Rare value, the same as BuyGrid's price; Level 2 sells for 3 and any
    /// other level for 5.
    /// </summary>
    public int GetSellPrice(Role role)
    {
        int level = int.Parse(role.Config.GetData("Level"));
        if (level == 1)
        {
            return int.Parse(role.Config.GetData("Rare"));
        }
        else if (level == 2)
        {
            return 3;
        }
        else
        {
            return 5;
        }
    }

    /// <summary>
    /// Pays out GetSellPrice and destroys the card object if there is one; the role's cell and
    /// model are not changed here.
    /// </summary>
    public void SellGrid(Role role)
    {
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_TEAMCOUNT);
        if (role.Card != null)
        {
            UnityEngine.Object.Destroy(role.Card);
        }
        AddCoin(GetSellPrice(role));
    }

    public void WatchAdsDone()
    {
        // Integer Range excludes the upper bound, so this gives 3, 4 or 5 gold.
        AddCoin(UnityEngine.Random.Range(3, 6));
    }

    /// <summary>
    /// Exp is a running total that is never reduced: ExpLevels[L] is the total needed to leave
    /// level L, so ExpLevels needs indices up to 9. One gain can pass several levels: Level 1, Exp
    /// 0, ExpLevels[1]=2, ExpLevels[2]=6 and ExpLevels[3] above 8, adding 8 gives Level 3.
    /// </summary>
    public void AddExp(int count)
    {
        // At the cap of 10, exp stops accumulating and no messages are sent.
        if (BattleData.Level >= 10)
        {
            return;
        }
        BattleData.Exp += count;
        var prelevel = BattleData.Level;
        while (BattleData.Level < 10 && BattleData.Exp >= BattleData.ExpLevels[BattleData.Level])
        {
            BattleData.Level += 1;
        }
        if (BattleData.Level > prelevel)
        {
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_TEAMCOUNT);
        }
        Singleton<MsgManager>.Instance.SendMessage("获得经验", count);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_EXP);
    }

    public void AddCoin(int count)
    {
        // Gold is capped at 100; the message still carries the requested amount even when the cap
        // cut it.
        BattleData.Gold += count;
        if (BattleData.Gold > 100)
        {
            BattleData.Gold = 100;
        }

        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_COIN);
        Singleton<MsgManager>.Instance.SendMessage("获得金币", count);
    }

    /// <summary>
    /// Takes gold only when the whole amount is there; otherwise shows the no-gold tip, sends a
    /// message and returns false with gold unchanged.
    /// </summary>
    public bool RemoveCoin(int count)
    {
        if (BattleData.Gold >= count)
        {
            BattleData.Gold -= count;
            Singleton<MsgManager>.Instance.SendMessage("消耗金币", count);
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_PLAYER_COIN);
            return true;
        }
        UIManager.ShowTip(TextManager.GetText("UI_NoGold"));
        Singleton<MsgManager>.Instance.SendMessage("行为阻挡");
        return false;
    }

    public bool CheckCoin(int count)
    {
        return BattleData.Gold >= count;
    }

    /// <summary>
    /// Player faces +Z and Monster -Z; any other camp falls back to +X.
    /// </summary>
    public Vector3 BattleDirection(eCamp camp)
    {
        switch (camp)
        {
            case eCamp.Player:
                return Vector3.forward;
            case eCamp.Monster:
                return Vector3.back;
        }
        return Vector3.right;
    }
}

/// <summary>
/// Builds the enemy team for a wave by replaying one seeded random step per wave from
/// EnemyRandomSeed, carrying the same team (names, stars, cells) from each wave into the next.
/// </summary>
public class BattleEnemyCreator
{
    /// <summary>
    /// Rare is a 0-based index into the rarity buckets, Position one of the 30 cells, and
    /// AddStarStep counts down on upgrade steps before Star rises.
    /// </summary>
    public class EnemyCreateData
    {
        public string Name { get; set; }
        public int Star { get; set; }
        public int Position { get; set; }
        public int Rare { get; set; }
        public int AddStarStep { get; set; }
    }

    /// <summary>
    /// waveRoleInfo configs bucketed by Rare 1 to 5 at indices 0 to 4; a Rare outside 1 to 5 throws
    /// in Setup, and a bucket with no configs stays null.
    /// </summary>
    private List<Config>[] m_configRareList = new List<Config>[5];
    /// <summary>
    /// Free cell indices 0 to 29; taken cells are removed and freed ones added back.
    /// </summary>
    private List<int> m_availablePositions = new List<int>();
    private List<EnemyCreateData> m_preEnemyTeamData;
    private int m_curWave;
    private int m_startSeed;
    private List<EnemyCreateData> m_upgradeList = new List<EnemyCreateData>();

    /// <summary>
    /// Must run before CreateEnemyTeamByWave; it resets the wave counter and team, so waves are
    /// regenerated from wave 0 on the next request.
    /// </summary>
    public void Setup()
    {
        m_startSeed = GameDataManager.Instance.gameData.playerdata.BattleData.EnemyRandomSeed;
        m_curWave = 0;
        m_preEnemyTeamData = new List<EnemyCreateData>();

        var table = Singleton<GameCenter>.Instance.GetConfigTable("waveRoleInfo");
        foreach (object key in table.Keys)
        {
            var item = table.GetCfgData(key as string);
            int rareIndex = int.Parse(item.GetData("Rare")) - 1;
            if (m_configRareList[rareIndex] == null)
            {
                m_configRareList[rareIndex] = new List<Config>();
            }
            m_configRareList[rareIndex].Add(item);
        }

        m_availablePositions.Clear();
        for (int i = 0; i < 30; i++)
        {
            m_availablePositions.Add(i);
        }
    }

    public List<EnemyCreateData> CreateEnemyTeamByWave(int wave)
    {
        // Each step is seeded from the state the previous step left, so the same saved seed
        // rebuilds the same team for a given wave. A wave at or below the last one generated
        // returns the current team unchanged, and the returned list is the live team, not a copy.
        var prestate = UnityEngine.Random.state;
        while (m_curWave < wave)
        {
            UnityEngine.Random.InitState(m_startSeed);
            // Team size is sqrt(step) times a random 1.7 to 2.0, truncated, capped at 20 and
            // raised to at least 1. Example: step 9 gives 3*1.7=5.1 up to 3*2=6, so 5 or 6.
            int teamCount = Mathf.Min((int)(Mathf.Sqrt(m_curWave) * UnityEngine.Random.Range(1.7f, 2f)), 20);
            if (teamCount == 0)
            {
                teamCount = 1;
            }
            // The team changes by at most one member per step: add one when below the target size,
            // remove a random one when above, otherwise upgrade.
            if (m_preEnemyTeamData.Count < teamCount)
            {
                var data = new EnemyCreateData();
                // The rarity bucket rises with team size: teams of 1 or 2 use index 0, 3 or 4 use
                // index 1, and 9 or more use index 4.
                var item = GetRandomConfigInList(m_configRareList[GetPreferRare(teamCount)]);
                data.Name = item.GetData("Class");
                data.Star = 1;
                data.Rare = int.Parse(item.GetData("Rare")) - 1;
                data.Position = GetAvailablePosition();
                // Rarity index 0 to 2 gives 0 or 1, so the first upgrade raises the star; index 3
                // or 4 gives 2, so it takes two upgrades.
                data.AddStarStep = (data.Rare + 1) / 2;

                m_preEnemyTeamData.Add(data);
            }
            else if (m_preEnemyTeamData.Count > teamCount)
            {
                // Random removal by swap-with-last; the freed cell goes back to the pool.
                int randomIndex = UnityEngine.Random.Range(0, m_preEnemyTeamData.Count);
                var temp = m_preEnemyTeamData[randomIndex];
                m_preEnemyTeamData[randomIndex] = m_preEnemyTeamData[m_preEnemyTeamData.Count - 1];
                m_preEnemyTeamData.RemoveAt(m_preEnemyTeamData.Count - 1);

                m_availablePositions.Add(temp.Position);
            }
            else
            {
                // The break means only the first member under 3 stars advances per step, so
                // upgrades go member by member in list order; after a star rise the countdown
                // resets to 2.
                m_upgradeList.Clear();
                for (int i = 0; i < m_preEnemyTeamData.Count; i++)
                {
                    var item = m_preEnemyTeamData[i];
                    if (item.Star < 3)
                    {
                        item.AddStarStep--;
                        if (item.AddStarStep <= 0)
                        {
                            item.Star++;
                            item.AddStarStep = 2;
                        }
                        m_upgradeList.Add(item);
                        break;
                    }
                }
            }

            // Each member then has a 50% chance to take a random config name of the same rarity,
            // keeping its star and cell.
            for (int i = 0; i < m_preEnemyTeamData.Count; i++)
            {
                if (UnityEngine.Random.value < 0.5f)
                {
                    m_preEnemyTeamData[i].Name = GetRandomConfigInList(m_configRareList[m_preEnemyTeamData[i].Rare]).GetData("Class");
                }
            }

            // The next step's seed is taken from the state after this step's draws, chaining the
            // waves.
            m_startSeed = UnityEngine.Random.state.GetHashCode();
            m_curWave++;
        }

        // Restores the caller's global random state so generation does not shift other random
        // draws.
        UnityEngine.Random.state = prestate;

        return m_preEnemyTeamData;
    }

    /// <summary>
    /// Draws and removes a random free cell by swap-with-last; the team never exceeds 20 members,
    /// so at least 10 of the 30 cells stay free.
    /// </summary>
    private int GetAvailablePosition()
    {
        var index = UnityEngine.Random.Range(0, m_availablePositions.Count);
        var pos = m_availablePositions[index];
        m_availablePositions[index] = m_availablePositions[m_availablePositions.Count - 1];
        m_availablePositions.RemoveAt(m_availablePositions.Count - 1);
        return pos;
    }

    /// <summary>
    /// Throws if the list is null or empty, since Range(0,0) returns 0.
    /// </summary>
    private Config GetRandomConfigInList(List<Config> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    private int GetPreferRare(int teamCount)
    {
        return Mathf.Min((teamCount - 1) / 2, 4);
    }
}

/// <summary>
/// BattleCenter calls OnStageStart on entry, OnStageUpdate on each of its Update calls, and
/// OnStageEnd before the next stage starts.
/// </summary>
public abstract class BattleStage
{
    protected float time;

    public abstract void OnStageStart();
    public abstract void OnStageUpdate();
    public abstract void OnStageEnd();
}
