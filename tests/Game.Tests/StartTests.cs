using System.Linq;
using Xunit;

/// <summary>Loading, the battle scene and the wait stage through the start.</summary>
public class StartTests
{
    [Fact]
    public void LoadShowsTheBarFillingThenOpensTheBattleScene()
    {
        var run = PlayerRun.Start("wait 0.1;show;wait 1.1;show;wait 0.5;show");
        Assert.True(run.Clean, run.Err);
        Assert.Equal("6%", run.Screen(0)["Load/Percent"]);
        Assert.Equal("100%", run.Screen(1)["Load/Percent"]);
        Assert.Equal("1", run.Screen(1)["Load/Bar"]);
        Assert.False(run.Screen(2).ContainsKey("Load/Percent"));
        Assert.Contains("sound: Kings Trailer", run.Out);
    }

    [Fact]
    public void BattleSceneOpensItsUIsPlaysTheMusicAndStartsARun()
    {
        var run = PlayerRun.Start("wait 1.4;show;click KeepGridsUI/Frame/Keeps/Keep7;drag Board/P0 Board/P1;show");
        Assert.True(run.Clean, run.Err);
        Assert.Contains("sound: Kings Trailer", run.Out);
        Assert.Equal("0", run.Screen(0)["KeepGridsUI/Frame/BattleGroundInfo/Count/Cur"]);
        Assert.Contains("Wave 1/20", run.Screen(0)["PlayerStatusUI/Frame/Top/Wave"]);
        // The eighth keep slot and the board's grids are there to take pointer commands.
        Assert.DoesNotContain("not found", run.Out);
    }

    [Fact]
    public void WaitStageShowsStatusIncomeEnemiesAndOpensTheShopAfterABeat()
    {
        var run = PlayerRun.Start("wait 2;show;wait 1.5;show");
        Assert.True(run.Clean, run.Err);
        var first = run.Screen(0);
        Assert.Equal("Wave 1/20", first["PlayerStatusUI/Frame/Top/Wave"]);
        Assert.Equal("30", first["PlayerStatusUI/Frame/Top/HpTxt"]);
        // 1 starting gold + 1 wave income; +1 exp takes level 0 to 1, the team cap.
        Assert.Equal("2", first["PlayerStatusUI/Frame/Coin"]);
        Assert.Equal("1", first["PlayerStatusUI/Frame/Level"]);
        Assert.Equal("1", first["KeepGridsUI/Frame/BattleGroundInfo/Count/Max"]);
        Assert.Equal("New turn", first["FightStartUI/Frame/Info"]);
        // The wave's enemy team stands on the enemy side.
        Assert.Contains(run.Models(0), m => m.Z > 0);
        Assert.DoesNotContain(first.Keys, k => k.StartsWith("ShopUI"));
        var second = run.Screen(1);
        Assert.Equal(5, second.Keys.Count(k => k.StartsWith("ShopUI/Frame/Items/") && k.EndsWith("/Name")));
    }
}
