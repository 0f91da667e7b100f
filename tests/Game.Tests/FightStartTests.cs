using System.IO;
using System.Linq;
using Xunit;

/// <summary>J10 to J13 through the start, each on a run set up by a save.</summary>
public class FightStartTests
{
    /// <summary>
    /// A data folder holding a saved run: level 10 unless given, enemy seed 7 (its wave 1 is one
    /// Knight_1, its wave 10 five roles of 8 stars in all), board slots "P0=id", bench slots "K0=id".
    /// </summary>
    static string Saved(int wave, string roles, int hp = 30, int level = 10, int endWave = 20)
    {
        string[] board = new string[30], bench = new string[8];
        foreach (string r in roles.Split(' '))
        {
            (r[0] == 'P' ? board : bench)[int.Parse(r.Substring(1, r.IndexOf('=') - 1))] = r.Substring(r.IndexOf('=') + 1);
        }
        string List(string[] ids) { return string.Concat(ids.Select(id => id == null ? "<string xsi:nil=\"true\" />" : "<string>" + id + "</string>")); }
        string dir = Directory.CreateTempSubdirectory("game").FullName;
        File.WriteAllText(Path.Combine(dir, "GameData.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><GameData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><playerdata><BattleData>"
            + "<ChapterId>1</ChapterId><Hp>" + hp + "</Hp><Gold>10</Gold><Exp>" + (level == 10 ? 200 : 1) + "</Exp><Level>" + level + "</Level><Wave>" + wave + "</Wave>"
            + "<Shops>" + List(new string[5]) + "</Shops><PlayerRoles>" + List(board) + "</PlayerRoles><KeepRoles>" + List(bench) + "</KeepRoles>"
            + "<Waves>" + string.Concat(Enumerable.Range(1, 20).Select(i => "<string>" + i + "</string>")) + "</Waves>"
            + "<ShopRandomSeed>1</ShopRandomSeed><EnemyRandomSeed>7</EnemyRandomSeed></BattleData><EndWave>" + endWave + "</EndWave></playerdata></GameData>");
        return dir;
    }

    const string Fight = "wait 2;click PlayerStatusUI/Frame/StartFightBtn;";

    [Fact]
    public void J10_RolesPastTheCapGoToTheBenchOrAreSoldThenBothSidesFightOnTheClock()
    {
        // Level 2: of three board roles the first goes to the bench.
        var run = PlayerRun.Start(Fight + "wait 0.1;show;wait 3.2;show;wait 30", Saved(10, "P0=Gunner_1 P1=Knight_3 P2=Archer_3", level: 2));
        Assert.True(run.Clean, run.Err);
        Assert.Equal("Battle start", run.Screen(0)["FightStartUI/Frame/Info"]);
        Assert.Equal("45", run.Screen(0)["PlayerStatusUI/Frame/Top/Time"]);
        Assert.Equal(2, run.Models(0).Count(m => m.Z < 0));
        // One life bar a role on the board, though each was placed again at the turn's start.
        Assert.Equal(2, run.Out.Split("> show\n")[1].Split('\n').Count(l => l.StartsWith("BattleInfoUI/Frame/PlayerRoleBar/Hp")));
        Assert.DoesNotContain(run.Screen(0).Keys, k => k.StartsWith("ShopUI"));
        var fight = run.Screen(1);
        Assert.Equal("42", fight["PlayerStatusUI/Frame/Top/Time"]);
        Assert.Contains(fight.Keys, k => k.StartsWith("BattleInfoUI/Frame/Info_Damage"));
        // Both sides have lost life: some bar of each stands below full.
        string[] lines = run.Out.Split("> show\n")[2].Split('\n');
        Assert.Contains(lines, l => l.StartsWith("BattleInfoUI/Frame/PlayerRoleBar/Hp = 0"));
        Assert.Contains(lines, l => l.StartsWith("BattleInfoUI/Frame/EnemyRoleBar/Hp = 0"));
        Assert.Contains("<KeepRoles><string>Gunner_1</string>", File.ReadAllText(Path.Combine(run.DataPath, "GameData.xml")).Replace("\n", "").Replace(" ", ""));
        // A full bench: the first board role is sold for its price (Gunner: 4).
        run = PlayerRun.Start("wait 2;show;click PlayerStatusUI/Frame/StartFightBtn;wait 0.1;show", Saved(10, "P0=Gunner_1 P1=Knight_1 P2=Archer_1 K0=Knight_1 K1=Knight_1 K2=Archer_1 K3=Archer_1 K4=Ninja_1 K5=Ninja_1 K6=Priest_1 K7=Priest_1", level: 2));
        Assert.Equal(int.Parse(run.Screen(0)["PlayerStatusUI/Frame/Coin"]) + 4, int.Parse(run.Screen(1)["PlayerStatusUI/Frame/Coin"]));
        Assert.DoesNotContain(run.Models(1), m => m.Name == "Gunner");
    }

    [Fact]
    public void J11_APriestAgainstAKnightHealsWhenItsPowerIsFullAndTheKnightStrikes()
    {
        var run = PlayerRun.Start(Fight + "wait 30", Saved(1, "P0=Priest_1"));
        Assert.True(run.Clean, run.Err);
        // Arrows fly; the priest's Heal Light and the knight's Power Strike go off; the priest wins.
        Assert.Contains("sound: Skill_Shoot", run.Out);
        Assert.Contains("sound: Skill_Heal", run.Out);
        Assert.Contains("sound: Skill_Slash", run.Out);
        Assert.Contains("sound: Battle_Win", run.Out);
    }

    [Fact]
    public void J12_ALostRoundCostsTheSurvivorsStarsShowsTheResultThenTheNextTurn()
    {
        var run = PlayerRun.Start(Fight + string.Concat(Enumerable.Repeat("wait 0.5;show;", 16)) + "wait 3;show", Saved(10, "P0=Archer_1"));
        Assert.True(run.Clean, run.Err);
        int shown = Enumerable.Range(0, 16).First(i => run.Screen(i).ContainsKey("RoundResultUI/Frame/Lose"));
        var result = run.Screen(shown);
        Assert.Equal("Lose", result["RoundResultUI/Frame/Lose"]);
        Assert.False(result.ContainsKey("RoundResultUI/Frame/Win"));
        Assert.Equal("22", result["PlayerStatusUI/Frame/Top/HpTxt"]);
        Assert.Contains("sound: Battle_Lose", run.Out);
        Assert.Equal(5, run.Models(shown).Count(m => m.Z > 0));
        var next = run.Screen(-1);
        Assert.Equal("Wave 11/20", next["PlayerStatusUI/Frame/Top/Wave"]);
        Assert.Equal("Preparing", next["PlayerStatusUI/Frame/Top/Phase"]);
        Assert.Contains("<Hp>22</Hp>", File.ReadAllText(Path.Combine(run.DataPath, "GameData.xml")));
    }

    [Fact]
    public void J13_GameOverRestartsAFreshRunAndPassingTheLastWaveContinuesFiveMore()
    {
        var run = PlayerRun.Start(Fight + "wait 12;show;click BattleResultUI/Frame/Lose/RestartBtn;wait 2;show", Saved(10, "P0=Archer_1", hp: 1));
        Assert.True(run.Clean, run.Err);
        Assert.Equal("10", run.Screen(0)["BattleResultUI/Frame/Lose/LoseWave"]);
        Assert.Equal("0", run.Screen(0)["PlayerStatusUI/Frame/Top/HpTxt"]);
        var fresh = run.Screen(1);
        Assert.Equal(("Wave 1/20", "30"), (fresh["PlayerStatusUI/Frame/Top/Wave"], fresh["PlayerStatusUI/Frame/Top/HpTxt"]));
        Assert.DoesNotContain(fresh.Keys, k => k.StartsWith("BattleResultUI"));
        run = PlayerRun.Start(Fight + "wait 25;show;click BattleResultUI/Frame/Win/ContinueBtn;wait 2;show", Saved(20, "P0=Knight_3 P1=Knight_3 P2=Demon_3 P3=Dragon_3 P4=Assassin_3 P5=Gunner_3 P6=Priest_3 P7=Berserker_3", endWave: 20));
        Assert.True(run.Clean, run.Err);
        Assert.Equal("20", run.Screen(0)["BattleResultUI/Frame/Win/WinWave"]);
        var next = run.Screen(1);
        Assert.Equal(("Wave 21/25", "Preparing"), (next["PlayerStatusUI/Frame/Top/Wave"], next["PlayerStatusUI/Frame/Top/Phase"]));
        Assert.Contains("<EndWave>25</EndWave>", File.ReadAllText(Path.Combine(run.DataPath, "GameData.xml")));
    }
}
