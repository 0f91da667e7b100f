/*
 * Drives the Player program through PlayerRun for shop, experience, board and bench actions on a
 * run built by PlayerRun.Save, then reads its `show` screens by index. Each of these tests goes
 * through Run, which waits 3.5 s before the commands and fails at once if standard error carries
 * an exception. Board slots P0, P1 and P2 show models at X -2.5, -1.5 and -0.5 with Z -1, and the
 * tests use a negative Z to pick out board roles. ShopBoardRuleTests checks the same rules inside
 * the test process by calling BattleCenter and the UI classes directly. It closes each UI and
 * steps the engine in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Shop, exp, placing, merging, selling and the role detail through the start, on a run set up by a save.</summary>
public class ShopBoardTests
{
    const string Keeps = "KeepGridsUI/Frame/Keeps/Keep";
    const string Sell = "KeepGridsUI/Frame/BattleGroundInfo/Sell";
    const string Coin = "PlayerStatusUI/Frame/Coin";
    const string Detail = "RoleDetailUI/Frame/";

    static PlayerRun Run(string commands, string dataPath)
    {
        var run = PlayerRun.Start("wait 3.5;" + commands, dataPath);
        Assert.True(run.Clean, run.Err);
        return run;
    }

    [Fact]
    public void ShopBuysIntoTheFirstFreeSlotRefusesShortGoldAndAFullBenchAndRefreshesForTwo()
    {
        // 6 gold + 1 income; bench slots 2 and 7 free.
        string data = PlayerRun.Save(gold: 6, level: 3, exp: 3, locked: true, shops: "0=Gunner_1,1=Demon_1,2=Archer_1,3=Archer_1,4=Priest_1", bench: "0=Knight_1,1=Knight_1,3=Ninja_1,4=Ninja_1,5=Priest_1,6=Priest_1");
        // With 7 gold, the Gunner costs 4 and goes to bench slot 2, the first free one, and the
        // Demon then finds 3 gold too little. The first Archer costs 1, which leaves 2. A refresh
        // costs 2, which leaves 0, so the second refresh is refused. Clicking Keep 2 opens the
        // Gunner, showing where the purchase went.
        var run = Run("click ShopUI/Frame/Items/Item0/Buy;click ShopUI/Frame/Items/Item1/Buy;show;wait 1.1;"
            + "click ShopUI/Frame/Items/Item2/Buy;click ShopUI/Frame/Items/Item3/Buy;show;wait 1.1;"
            + $"click ShopUI/Frame/RefreshBtn;show;click ShopUI/Frame/RefreshBtn;click {Keeps}2;show", data);
        var shortGold = run.Screen(0);
        Assert.Equal("3", shortGold[Coin]);
        Assert.False(shortGold.ContainsKey("ShopUI/Frame/Items/Item0/Name"));
        Assert.Equal("Demon", shortGold["ShopUI/Frame/Items/Item1/Name"]);
        Assert.Equal("Not enough gold", shortGold["TipMessageUI/Msg"]);
        // The Archer takes slot 7, the next one finds the bench full and costs nothing.
        var full = run.Screen(1);
        Assert.Equal("2", full[Coin]);
        Assert.Equal("The bench is full", full["TipMessageUI/Msg"]);
        Assert.Equal("Archer", full["ShopUI/Frame/Items/Item3/Name"]);
        var refreshed = run.Screen(2);
        Assert.Equal("0", refreshed[Coin]);
        // After a refresh all five shop items carry a name again.
        Assert.Equal(5, refreshed.Keys.Count(k => k.StartsWith("ShopUI/Frame/Items/") && k.EndsWith("/Name")));
        var last = run.Screen(3);
        Assert.Equal("Not enough gold", last["TipMessageUI/Msg"]);
        // The refused refresh leaves the shop unchanged.
        Assert.Equal(refreshed["ShopUI/Frame/Items/Item0/Name"], last["ShopUI/Frame/Items/Item0/Name"]);
        Assert.Equal("Gunner", last[Detail + "Name"]);
    }

    [Fact]
    public void ExpButtonBuysFiveExpAndStopsAtLevelTen()
    {
        // Level 9 at 120 exp (+1): leaving it needs 129.
        var run = Run("show;click KeepGridsUI/Frame/ExpBtn;show;click KeepGridsUI/Frame/ExpBtn;show;click KeepGridsUI/Frame/ExpBtn;show",
            PlayerRun.Save(gold: 30, level: 9, exp: 120, locked: true, shops: "0=Knight_1"));
        // The save's 120 exp plus the start's 1 shows as 32/40, so 8 more reach 129. The first
        // click costs 5 gold and gives 5 exp (37/40, 29 gold). The second passes 40 and reaches
        // level 10 for another 5 gold (24).
        Assert.Equal("32/40", run.Screen(0)["PlayerStatusUI/Frame/ExpTxt"]);
        Assert.Equal("34", run.Screen(0)[Coin]);
        Assert.Equal("37/40", run.Screen(1)["PlayerStatusUI/Frame/ExpTxt"]);
        Assert.Equal("29", run.Screen(1)[Coin]);
        // At level ten the exp text is empty and the team cap (Count/Max) reads 10, both after the
        // second click and after a third.
        foreach (var top in new[] { run.Screen(2), run.Screen(3) })
        {
            Assert.Equal("10", top["PlayerStatusUI/Frame/Level"]);
            Assert.Equal("", top["PlayerStatusUI/Frame/ExpTxt"]);
            Assert.Equal("10", top["KeepGridsUI/Frame/BattleGroundInfo/Count/Max"]);
        }
        Assert.Equal("24", run.Screen(2)[Coin]);
    }

    [Fact]
    public void DragSwapsTwoBoardRolesAndABenchCardWithABoardRole()
    {
        var run = Run($"drag Board/P0 Board/P1;wait 0.5;show;drag {Keeps}0 Board/P0;show;wait 1;show;click {Keeps}0;show",
            PlayerRun.Save(gold: 5, level: 3, exp: 3, locked: true, shops: "", board: "0=Knight_1,1=Archer_1", bench: "0=Ninja_1"));
        // Swapping P0 and P1 moves the Archer to X -2.5 and the Knight to X -1.5.
        Assert.Contains(("Archer", -2.5f, -1f), run.Models(0));
        Assert.Contains(("Knight", -1.5f, -1f), run.Models(0));
        // The bench card flies to the board first; its model is built when it arrives.
        Assert.DoesNotContain(run.Models(1), m => m.Name == "Ninja");
        Assert.Contains(("Ninja", -2.5f, -1f), run.Models(2));
        // The Ninja replaces the Archer at P0. The Archer goes to bench slot 0, as its detail for
        // Keep0 shows, and the board count stays 2.
        Assert.DoesNotContain(run.Models(2), m => m.Name == "Archer");
        Assert.Equal("2", run.Screen(2)["KeepGridsUI/Frame/BattleGroundInfo/Count/Cur"]);
        Assert.Equal("Archer", run.Screen(3)[Detail + "Name"]);
    }

    [Fact]
    public void ThreeOfARoleMergeOnTheBoardAndOnTheBench()
    {
        var run = Run($"drag {Keeps}4 Board/P2;wait 1;click Board/P2;show;click ShopUI/Frame/Items/Item0/Buy;wait 1;click RoleDetailUI/Frame/CloseBtn;click {Keeps}3;show;click {Keeps}0;show",
            PlayerRun.Save(gold: 5, level: 5, exp: 9, locked: true, shops: "0=Archer_1", board: "0=Knight_1,1=Knight_1", bench: "0=Archer_1,3=Archer_1,4=Knight_1"));
        // The two board Knight_1 and the one dragged to P2 merge into a single Knight at P2. Its
        // 720 health is the Knight_2 value seen in the detail test.
        Assert.Equal(("Knight", -0.5f, -1f), Assert.Single(run.Models(0), m => m.Z < 0));
        Assert.Equal("720", run.Screen(0)[Detail + "Stats/Health"]);
        // On the bench, the Archer_1 at slots 0 and 3 and the bought one merge into slot 0; slot 3
        // is left empty, and slot 0 holds an Archer with 540 health.
        Assert.False(run.Screen(1).ContainsKey(Detail + "Name"));
        Assert.Equal("Archer", run.Screen(2)[Detail + "Name"]);
        Assert.Equal("540", run.Screen(2)[Detail + "Stats/Health"]);
    }

    [Fact]
    public void MergedRoleThatCompletesAnotherThreeMergesAgainOnBoardAndBench()
    {
        var run = Run($"drag {Keeps}4 Board/P2;wait 1;click Board/P2;show;click ShopUI/Frame/Items/Item0/Buy;wait 1.5;click {Keeps}0;show",
            PlayerRun.Save(gold: 5, level: 5, exp: 9, locked: true, shops: "0=Archer_1", board: "0=Knight_1,1=Knight_1,5=Knight_2,6=Knight_2", bench: "1=Archer_2,2=Archer_1,4=Knight_1,6=Archer_2,7=Archer_1"));
        // The new Knight_2 at P2 makes three with those at P5 and P6 and ends as one Knight at P2
        // with 1296 health. The bought Archer_1 lands in slot 0, the first free one once Keep4 is
        // dragged away, and merges with slots 2 and 7 into an Archer_2. That Archer_2 merges with
        // slots 1 and 6, giving 972 health. Both results are 1.8 times the level 2 figures 720 and
        // 540.
        Assert.Equal(("Knight", -0.5f, -1f), Assert.Single(run.Models(0), m => m.Z < 0));
        Assert.Equal("1296", run.Screen(0)[Detail + "Stats/Health"]);
        Assert.Equal("972", run.Screen(1)[Detail + "Stats/Health"]);
    }

    [Fact]
    public void SellingFromBoardAndBenchRefundsByLevelAndRarity()
    {
        // 10 gold + 2 income.
        var run = Run($"drag Board/P0 {Sell};wait 1;show;drag {Keeps}0 {Sell};wait 1;drag {Keeps}1 {Sell};wait 1;click {Keeps}1;show",
            PlayerRun.Save(gold: 10, level: 5, exp: 9, locked: true, shops: "", board: "0=Knight_1", bench: "0=Gunner_2,1=Gunner_1"));
        // 10 gold plus 2 income is 12; the board Knight_1 sells for 1, giving 13.
        Assert.Equal("13", run.Screen(0)[Coin]);
        Assert.Equal("0", run.Screen(0)["KeepGridsUI/Frame/BattleGroundInfo/Count/Cur"]);
        Assert.DoesNotContain(run.Models(0), m => m.Z < 0);
        // Gunner_2 sells for 3, the price the drag rule test shows, and Gunner_1 for 4: 13 + 3 + 4
        // = 20. The emptied slot 1 opens no detail.
        Assert.Equal("20", run.Screen(1)[Coin]);
        Assert.False(run.Screen(1).ContainsKey(Detail + "Name"));
    }

    [Fact]
    public void DetailOpensFromShopBoardAndBenchAndSkillSlotsShowOrHide()
    {
        string skills = Detail + "Skills/Skill";
        var run = Run($"click ShopUI/Frame/Items/Item0/Head;show;click {skills}1;show;click {skills}1;wait 0.3;show;click {skills}2;show;"
            + $"click RoleDetailUI/Frame/CloseBtn;click Board/P0;show;click RoleDetailUI/BG;click {Keeps}0/Role_Card;show",
            PlayerRun.Save(gold: 5, level: 5, exp: 9, locked: true, shops: "0=Berserker_1", board: "0=Knight_2", bench: "0=Gunner_1"));
        // Clicking the shop item's head opens the detail with the first skill shown; clicking
        // Skill1 switches to the second.
        Assert.Equal("Berserker", run.Screen(0)[Detail + "Name"]);
        Assert.Equal("Battle Roar", run.Screen(0)[Detail + "Skill/SkillName"]);
        Assert.Equal("Warrior Bond", run.Screen(1)[Detail + "Skill/SkillName"]);
        // Clicking the open slot hides the text; the Berserker has no third skill to show.
        Assert.False(run.Screen(2).ContainsKey(Detail + "Skill/SkillName"));
        Assert.False(run.Screen(3).ContainsKey(Detail + "Skill/SkillName"));
        // Board/P0 opens the Knight_2 detail; clicking BG closes it, and the card in bench slot 0
        // opens the Gunner.
        Assert.Equal("Knight", run.Screen(4)[Detail + "Name"]);
        Assert.Equal("720", run.Screen(4)[Detail + "Stats/Health"]);
        Assert.Equal("Power Strike", run.Screen(4)[Detail + "Skill/SkillName"]);
        Assert.Equal("Gunner", run.Screen(5)[Detail + "Name"]);
    }

    [Fact]
    public void LockedShopIsKeptOverOneTurnOnly()
    {
        // An empty board loses at once, so a turn takes about 4 s.
        var run = Run("show;click ShopUI/Frame/LockBtn;click PlayerStatusUI/Frame/StartFightBtn;wait 6;show;click PlayerStatusUI/Frame/StartFightBtn;wait 6;show",
            PlayerRun.Save(gold: 20, level: 5, exp: 9, locked: false, shops: ""));
        string Shop(int n) => string.Join(",", Enumerable.Range(0, 5).Select(i => run.Screen(n)["ShopUI/Frame/Items/Item" + i + "/Name"]));
        Assert.Equal("Wave 2/20", run.Screen(1)["PlayerStatusUI/Frame/Top/Wave"]);
        // The lock keeps the wave 1 shop into wave 2; the second fight, with no new lock, brings a
        // different shop.
        Assert.Equal(Shop(0), Shop(1));
        Assert.NotEqual(Shop(1), Shop(2));
    }
}

/// <summary>The rules the shop and the board rest on, in process.</summary>
[Collection("Game")]
public class ShopBoardRuleTests
{
    [Fact]
    public void ExpLevelsFollowTheTableAndStopAtTen()
    {
        var data = GameFixture.NewRun();
        var center = Singleton<BattleCenter>.Instance;
        // From a new run, 5 exp reach level 4 and 123 more reach level 9; 1 more, 129 in all,
        // reaches level 10, and the last 5 are not added, so exp stays at 129.
        center.AddExp(5);
        Assert.Equal(4, data.Level);
        center.AddExp(123);
        Assert.Equal(9, data.Level);
        center.AddExp(1);
        Assert.Equal(10, data.Level);
        center.AddExp(5);
        Assert.Equal(129, data.Exp);
    }

    [Fact]
    public void ShopPriceIsRedBelowTheGoldFromOpeningAndTheLockIconFollowsTheLock()
    {
        var data = GameFixture.NewRun();
        data.Shops = new[] { "Knight_1", "Demon_1", null, null, null };
        data.Gold = 2;
        ShopUI shop = UIManager.OpenUI<ShopUI>();
        try
        {
            Engine.Step();
            Assert.Equal(Color.white, shop.shopItems[0].coinTxt.color);
            // With 2 gold Knight_1 is affordable (white) and Demon_1 is not (red); adding 3 gold
            // turns the Demon white without another step.
            Assert.Equal(Color.red, shop.shopItems[1].coinTxt.color);
            Singleton<BattleCenter>.Instance.AddCoin(3);
            Assert.Equal(Color.white, shop.shopItems[1].coinTxt.color);
            // A refresh that finds too little gold leaves the shop locked, and its icon too.
            shop.OnClickLock();
            data.Gold = 1;
            // The refresh costs 2 and only 1 gold is left, so it fails; the lock set just before
            // stays on, and so does its icon.
            shop.OnClickRefresh();
            Assert.True(data.Locked);
            Assert.Same(shop.lockSprite, shop.lockImg.sprite);
        }
        finally
        {
            // Closing and stepping keep the open shop from carrying into the next test.
            shop.Close();
            Engine.Step();
        }
    }

    [Fact]
    public void DraggingShowsTheSellPriceAndTheTeamCountTurnsRedAboveTheCap()
    {
        var data = GameFixture.NewRun();
        var center = Singleton<BattleCenter>.Instance;
        KeepGridsUI keeps = UIManager.OpenUI<KeepGridsUI>();
        try
        {
            Engine.Step();
            var info = keeps.GetComponentInChildren<BattleGroundInfo>();
            var role = new Role();
            role.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", "Gunner_2"));
            // BattleShowGrid with a role shows the sell group with that role's price, 3 for
            // Gunner_2; BattleHideGrid hides it.
            Singleton<MsgManager>.Instance.SendMessage("BattleShowGrid", role);
            Assert.True(info.sellGroup.gameObject.activeSelf);
            Assert.Equal("3", info.priceTxt.text);
            Singleton<MsgManager>.Instance.SendMessage("BattleHideGrid");
            Assert.False(info.sellGroup.gameObject.activeSelf);
            data.Level = 1;
            // Two roles at level 1 exceed a cap of 1, so the count turns half-transparent red; at
            // level 2 it is within the cap and goes back to half-transparent white.
            center.PlayerRoles.AddRange(new[] { role, role });
            Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerTeamCount");
            Assert.Equal("2", info.curTxt.text);
            Assert.Equal(new Color(1, 0, 0, 0.5f), info.curTxt.color);
            data.Level = 2;
            Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerTeamCount");
            Assert.Equal(new Color(1, 1, 1, 0.5f), info.curTxt.color);
        }
        finally
        {
            // PlayerRoles belongs to the BattleCenter singleton, so the two added entries are
            // removed before the next test.
            center.PlayerRoles.Clear();
            keeps.Close();
            Engine.Step();
        }
    }
}
