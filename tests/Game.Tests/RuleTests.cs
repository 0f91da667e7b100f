/*
 * Checks, inside the test process, the game rules that the start relies on: table lookup, the
 * dictionary lookup of MathG, enemy and shop generation from seeds, gold limits, sell prices and
 * saving and loading. Most tests begin with GameFixture.NewRun and then call the singletons
 * directly. The class belongs to the xUnit "Game" collection, so its tests do not run in parallel
 * with other classes of that collection that share the same singletons.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, in process.</summary>
[Collection("Game")]
public class RuleTests
{
    [Fact]
    public void TablesParseWithFieldNamesFromTheSecondLineAndTheFirstColumnAsKey()
    {
        var center = Singleton<GameCenter>.Instance;
        Config knight = center.GetConfig("role", "Knight_1");
        Assert.Equal("Knight_1", knight.Id);
        Assert.Equal("Knight_2", knight.GetData("Next"));
        // Knight_3 has "0" as its Next, and no row is keyed "0", so "0" marks a role that has no
        // next level.
        Assert.Equal("0", center.GetConfig("role", "Knight_3").GetData("Next"));
        Assert.True(center.HasConfig("role", "Knight_2"));
        Assert.False(center.HasConfig("role", "0"));
        // GetConfigGroups with true yields one entry per table key, so the loop below covers every
        // role.
        Assert.Equal(center.GetConfigTable("role").Keys.Count, center.GetConfigGroups("role", true).Count);
        foreach (Config role in center.GetConfigGroups("role", true))
        {
            Assert.Equal(role.Id, role.GetData("Class") + "_" + role.GetData("Level"));
        }
    }

    [Fact]
    public void MaxValueInDicTakesTheLargestKeyNotAboveN()
    {
        var golds = new Dictionary<int, int> { { 1, 1 }, { 3, 2 }, { 9, 3 } };
        // n=0 is below every key and gives 0; n=2 picks key 1, value 1; n=3 hits key 3 exactly,
        // value 2; n=50 takes key 9, value 3.
        Assert.Equal(0, MathG.GetMaxValueInDic(0, golds));
        Assert.Equal(1, MathG.GetMaxValueInDic(2, golds));
        Assert.Equal(2, MathG.GetMaxValueInDic(3, golds));
        Assert.Equal(3, MathG.GetMaxValueInDic(50, golds));
    }

    [Fact]
    public void EnemyTeamIsTheSameForOneSeedAndGrowsWithTheWave()
    {
        List<string> Team(int seed, int wave)
        {
            // Each call starts a new run, so the seed and the wave are the only inputs; this is
            // what makes the two wave 9 lists comparable.
            GameFixture.NewRun(enemySeed: seed);
            var creator = new BattleEnemyCreator();
            creator.Setup();
            return creator.CreateEnemyTeamByWave(wave).Select(e => e.Name + "_" + e.Star + "@" + e.Position).ToList();
        }
        Assert.Single(Team(7, 1));
        Assert.Equal(Team(7, 9), Team(7, 9));
        Assert.True(Team(7, 16).Count >= 6);
        // Name and star joined with "_" form a role id, so every enemy must exist in the role
        // table.
        Assert.All(Team(7, 16), e => Assert.True(Singleton<GameCenter>.Instance.HasConfig("role", e.Split('@')[0])));
    }

    [Fact]
    public void ShopRefreshIsReproducibleForASeedAndLeavesTheGlobalRandomAlone()
    {
        var data = GameFixture.NewRun(shopSeed: 42);
        data.Level = 5;
        // The first value after seeding 3 is recorded and the seed is set again; getting that same
        // value after FreshShop proves the refresh drew nothing from Unity's global Random.
        Random.InitState(3);
        float expected = Random.value;
        Random.InitState(3);
        Singleton<BattleCenter>.Instance.FreshShop();
        string[] first = (string[])data.Shops.Clone();
        Assert.Equal(expected, Random.value);
        // A refresh moves the shop seed on, so it is put back to 42 to repeat the same draw.
        Assert.NotEqual(42, data.ShopRandomSeed);
        data.ShopRandomSeed = 42;
        Singleton<BattleCenter>.Instance.FreshShop();
        Assert.Equal(first, data.Shops);
        // At level 5 the shop still offers only level 1 roles.
        Assert.All(first, id => Assert.Equal("1", Singleton<GameCenter>.Instance.GetConfig("role", id).GetData("Level")));
    }

    [Fact]
    public void GoldIsCappedAt100AndNeverTakenWhenShort()
    {
        var data = GameFixture.NewRun();
        var center = Singleton<BattleCenter>.Instance;
        data.Gold = 98;
        // 98 + 5 would be 103; the gold stops at 100.
        center.AddCoin(5);
        Assert.Equal(100, data.Gold);
        data.Gold = 4;
        // 4 gold cannot pay 5, so RemoveCoin returns false and leaves all 4; paying exactly 4
        // succeeds and leaves 0.
        Assert.False(center.RemoveCoin(5));
        Assert.Equal(4, data.Gold);
        Assert.True(center.RemoveCoin(4));
        Assert.Equal(0, data.Gold);
    }

    [Fact]
    public void SellPriceIsRareAtLevelOneThenThreeThenFive()
    {
        GameFixture.NewRun();
        Role Make(string id)
        {
            var role = new Role();
            role.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", id));
            return role;
        }
        var center = Singleton<BattleCenter>.Instance;
        // Takes any level 1 role with Rare 4, which sells for 4; its level 2 form, found through
        // Next, sells for 3, and a level 3 Knight for 5.
        Config rare = Singleton<GameCenter>.Instance.GetConfigGroups("role", true).Cast<Config>().First(c => c.GetData("Level") == "1" && c.GetData("Rare") == "4");
        Assert.Equal(4, center.GetSellPrice(Make(rare.Id)));
        Assert.Equal(3, center.GetSellPrice(Make(rare.GetData("Next"))));
        Assert.Equal(5, center.GetSellPrice(Make("Knight_3")));
    }

    [Fact]
    public void SaveThenLoadKeepsTheRun()
    {
        var data = GameFixture.NewRun(shopSeed: 5, enemySeed: 6);
        data.Gold = 17;
        data.Wave = 4;
        data.Level = 1;
        Singleton<BattleCenter>.Instance.FreshShop();
        data.Locked = true;
        data.PlayerRoles[3] = "Archer_2";
        data.KeepRoles[7] = "Knight_1";
        string[] shops = (string[])data.Shops.Clone();
        GameDataManager.Instance.gameData.playerdata.EndWave = 25;
        GameDataManager.Instance.Save();
        // Replacing gameData with an empty GameData means every value checked below must come from
        // what Load reads.
        GameDataManager.Instance.gameData = new GameData();
        GameDataManager.Instance.Load();
        PlayerData loaded = GameDataManager.Instance.gameData.playerdata;
        Assert.Equal(25, loaded.EndWave);
        Assert.Equal(17, loaded.BattleData.Gold);
        Assert.Equal(4, loaded.BattleData.Wave);
        Assert.True(loaded.BattleData.Locked);
        Assert.Equal("Archer_2", loaded.BattleData.PlayerRoles[3]);
        // Slot 2 was never set, so an empty slot must come back as null.
        Assert.Null(loaded.BattleData.PlayerRoles[2]);
        Assert.Equal("Knight_1", loaded.BattleData.KeepRoles[7]);
        Assert.Equal(shops, loaded.BattleData.Shops);
        Assert.Equal(6, loaded.BattleData.EnemyRandomSeed);
        Assert.Equal(4, loaded.BattleData.CardPool[1].Values.First());
    }
}
