/*
 * Drives the built player program end to end with PlayerRun.Start, which takes a command script
 * and a save made by PlayerRun.Save. The script uses waits, clicks on UI paths and shows. The
 * tests then read back each show's screen by its index, the printed output (including "sound:"
 * lines and the raw show dumps), the role models and their z side, and the GameData.xml that the
 * run wrote to its data folder. Every test first asserts that the run was clean, passing Err as
 * the failure message, so a crash reports its error text rather than a later, unrelated mismatch.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The fight, its skills, the round end and the result screen through the start, each on a run set up by a save.</summary>
public class FightStartTests
{
    /// <summary>
    /// Waits two seconds for the start to finish loading, then clicks the start-fight button. Each
    /// test appends its own waits and shows after this.
    /// </summary>
    const string Fight = "wait 2;click PlayerStatusUI/Frame/StartFightBtn;";

    [Fact]
    public void RolesPastTheCapGoToTheBenchOrAreSoldThenBothSidesFightOnTheClock()
    {
        // Level 2: of three board roles the first goes to the bench.
        var run = PlayerRun.Start(Fight + "wait 0.1;show;wait 3.2;show;wait 30", PlayerRun.Save(wave: 10, level: 2, exp: 1, board: "0=Gunner_1,1=Knight_3,2=Archer_3"));
        // A run that logged errors fails here with its error text before any screen is read.
        Assert.True(run.Clean, run.Err);
        // Screen(0) is the first show, 0.1 s after the click.
        Assert.Equal("Battle start", run.Screen(0)["FightStartUI/Frame/Info"]);
        Assert.Equal("45", run.Screen(0)["PlayerStatusUI/Frame/Top/Time"]);
        // Player models stand at negative z, so only two roles remain on that side under the
        // level-2 cap.
        Assert.Equal(2, run.Models(0).Count(m => m.Z < 0));
        // One life bar a role on the board, though each was placed again at the turn's start.
        Assert.Equal(2, run.Out.Split("> show\n")[1].Split('\n').Count(l => l.StartsWith("BattleInfoUI/Frame/PlayerRoleBar/Hp")));
        // The shop panel is gone once the fight has begun.
        Assert.DoesNotContain(run.Screen(0).Keys, k => k.StartsWith("ShopUI"));
        var fight = run.Screen(1);
        // The second show comes 0.1 + 3.2 = 3.3 s after the click.
        Assert.Equal("42", fight["PlayerStatusUI/Frame/Top/Time"]);
        Assert.Contains(fight.Keys, k => k.StartsWith("BattleInfoUI/Frame/Info_Damage"));
        // Both sides have lost life: some bar of each stands below full.
        string[] lines = run.Out.Split("> show\n")[2].Split('\n');
        // Out is split on each "> show" echo, so index 2 holds the lines printed by the second
        // show. A bar value that starts with 0 is not full.
        Assert.Contains(lines, l => l.StartsWith("BattleInfoUI/Frame/PlayerRoleBar/Hp = 0"));
        Assert.Contains(lines, l => l.StartsWith("BattleInfoUI/Frame/EnemyRoleBar/Hp = 0"));
        // The save is stripped of newlines and spaces so the check does not depend on the XML's
        // indentation. The benched Gunner_1 is recorded under KeepRoles.
        Assert.Contains("<KeepRoles><string>Gunner_1</string>", File.ReadAllText(Path.Combine(run.DataPath, "GameData.xml")).Replace("\n", "").Replace(" ", ""));
        // A full bench: the first board role is sold for its price (Gunner: 4).
        run = PlayerRun.Start("wait 2;show;click PlayerStatusUI/Frame/StartFightBtn;wait 0.1;show", PlayerRun.Save(wave: 10, level: 2, exp: 1, board: "0=Gunner_1,1=Knight_1,2=Archer_1", bench: "0=Knight_1,1=Knight_1,2=Archer_1,3=Archer_1,4=Ninja_1,5=Ninja_1,6=Priest_1,7=Priest_1"));
        // Compares the coin shown before the click with the coin shown after it.
        Assert.Equal(int.Parse(run.Screen(0)["PlayerStatusUI/Frame/Coin"]) + 4, int.Parse(run.Screen(1)["PlayerStatusUI/Frame/Coin"]));
        // The sold Gunner leaves no model behind.
        Assert.DoesNotContain(run.Models(1), m => m.Name == "Gunner");
    }

    [Fact]
    public void APriestAgainstAKnightHealsWhenItsPowerIsFullAndTheKnightStrikes()
    {
        // A lone level-10 priest on wave 1, given 30 s to finish the fight.
        var run = PlayerRun.Start(Fight + "wait 30", PlayerRun.Save(wave: 1, level: 10, exp: 200, board: "0=Priest_1"));
        Assert.True(run.Clean, run.Err);
        // Arrows fly; the priest's Heal Light and the knight's Power Strike go off; the priest wins.
        Assert.Contains("sound: Skill_Shoot", run.Out);
        // Sounds appear in the output as "sound: " followed by their name, so each skill is
        // checked by its sound.
        Assert.Contains("sound: Skill_Heal", run.Out);
        Assert.Contains("sound: Skill_Slash", run.Out);
        Assert.Contains("sound: Battle_Win", run.Out);
    }

    [Fact]
    public void ALostRoundCostsTheSurvivorsStarsShowsTheResultThenTheNextTurn()
    {
        // Sixteen shows 0.5 s apart cover the first 8 s of the fight; a last show follows 3 s
        // later.
        var run = PlayerRun.Start(Fight + string.Concat(Enumerable.Repeat("wait 0.5;show;", 16)) + "wait 3;show", PlayerRun.Save(wave: 10, level: 10, exp: 200, board: "0=Archer_1"));
        Assert.True(run.Clean, run.Err);
        // The index of the first snapshot on which the Lose panel appears; First throws if none of
        // the sixteen shows it.
        int shown = Enumerable.Range(0, 16).First(i => run.Screen(i).ContainsKey("RoundResultUI/Frame/Lose"));
        var result = run.Screen(shown);
        Assert.Equal("Lose", result["RoundResultUI/Frame/Lose"]);
        Assert.False(result.ContainsKey("RoundResultUI/Frame/Win"));
        Assert.Equal("22", result["PlayerStatusUI/Frame/Top/HpTxt"]);
        Assert.Contains("sound: Battle_Lose", run.Out);
        // Enemy models stand at positive z: five enemies are still standing when the result shows.
        Assert.Equal(5, run.Models(shown).Count(m => m.Z > 0));
        // Index -1 is used here to read the final show, taken 3 s after the loop.
        var next = run.Screen(-1);
        Assert.Equal("Wave 11/20", next["PlayerStatusUI/Frame/Top/Wave"]);
        Assert.Equal("Preparing", next["PlayerStatusUI/Frame/Top/Phase"]);
        Assert.Contains("<Hp>22</Hp>", File.ReadAllText(Path.Combine(run.DataPath, "GameData.xml")));
    }

    [Fact]
    public void GameOverRestartsAFreshRunAndPassingTheLastWaveContinuesFiveMore()
    {
        // With 1 life left, a lost round ends the game. The show 12 s in finds the game-over
        // panel, and the restart click follows it.
        var run = PlayerRun.Start(Fight + "wait 12;show;click BattleResultUI/Frame/Lose/RestartBtn;wait 2;show", PlayerRun.Save(wave: 10, hp: 1, level: 10, exp: 200, board: "0=Archer_1"));
        Assert.True(run.Clean, run.Err);
        Assert.Equal("10", run.Screen(0)["BattleResultUI/Frame/Lose/LoseWave"]);
        Assert.Equal("0", run.Screen(0)["PlayerStatusUI/Frame/Top/HpTxt"]);
        var fresh = run.Screen(1);
        // After the restart, the run is back to wave 1 of 20 with 30 life.
        Assert.Equal(("Wave 1/20", "30"), (fresh["PlayerStatusUI/Frame/Top/Wave"], fresh["PlayerStatusUI/Frame/Top/HpTxt"]));
        Assert.DoesNotContain(fresh.Keys, k => k.StartsWith("BattleResultUI"));
        // An end wave of 20 and a board of eight 3-star roles on wave 20: winning brings up the
        // final win panel, and Continue is clicked on it.
        run = PlayerRun.Start(Fight + "wait 25;show;click BattleResultUI/Frame/Win/ContinueBtn;wait 2;show", PlayerRun.Save(wave: 20, level: 10, exp: 200, board: "0=Knight_3,1=Knight_3,2=Demon_3,3=Dragon_3,4=Assassin_3,5=Gunner_3,6=Priest_3,7=Berserker_3", endWave: 20));
        Assert.True(run.Clean, run.Err);
        Assert.Equal("20", run.Screen(0)["BattleResultUI/Frame/Win/WinWave"]);
        var next = run.Screen(1);
        // Continuing moves the end wave from 20 to 25, so the next wave reads 21/25.
        Assert.Equal(("Wave 21/25", "Preparing"), (next["PlayerStatusUI/Frame/Top/Wave"], next["PlayerStatusUI/Frame/Top/Phase"]));
        Assert.Contains("<EndWave>25</EndWave>", File.ReadAllText(Path.Combine(run.DataPath, "GameData.xml")));
    }
}
