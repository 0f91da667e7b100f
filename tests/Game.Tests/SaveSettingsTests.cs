/*
 * Drives the Player program as a separate process through PlayerRun and checks what it keeps
 * between starts: a run saved on quit, muted audio, restarting, the wave 4 ad, and texts in the
 * system language. A data folder is either made by PlayerRun.Save or reused from an earlier run's
 * DataPath, so a second start resumes what the first one left. Each test asserts Clean and passes
 * standard error as the failure message.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Through the start: save and resume, settings, the reward ad, the system language.</summary>
public class SaveSettingsTests
{
    /// <summary>
    /// Opens the settings panel; it is placed in front of the Music, Sound and Restart clicks.
    /// </summary>
    const string Settings = "click PlayerStatusUI/Frame/Top/SettingBtn;";
    const string AdLabel = "PlayerStatusUI/Frame/AdBtn/Label";

    [Fact]
    public void ARoundPlayedThenQuitResumesWithTheSameStatusShopBenchAndBoard()
    {
        // Two one-gold roles from the opening shop: the first to the board, the second stays on the bench.
        var live = PlayerRun.Start("wait 3.5;click ShopUI/Frame/Items/Item0/Buy;wait 1;drag KeepGridsUI/Frame/Keeps/Keep0 Board/P2;" +
            "click ShopUI/Frame/Items/Item1/Buy;wait 1;click PlayerStatusUI/Frame/StartFightBtn;wait 52;click KeepGridsUI/Frame/Keeps/Keep0;show");
        // Reusing live.DataPath makes this start resume the save the first start left when it
        // quit.
        var resumed = PlayerRun.Start("wait 3.5;click KeepGridsUI/Frame/Keeps/Keep0;show", live.DataPath);
        Assert.True(live.Clean && resumed.Clean, live.Err + resumed.Err);
        Assert.Equal("Wave 2/20", resumed.Screen()["PlayerStatusUI/Frame/Top/Wave"]);
        Assert.Contains("RoleDetailUI/Frame/Name", resumed.Screen().Keys);
        // Everything but the fight-worn life bars (BattleInfoUI) is the same.
        Assert.Equal(live.Screen().Where(p => !p.Key.StartsWith("BattleInfoUI")), resumed.Screen().Where(p => !p.Key.StartsWith("BattleInfoUI")));
        // Model names and positions must also match; board slots sit at Z -1, so a negative Z
        // shows that at least one role stands on the board.
        Assert.Equal(live.Models(), resumed.Models());
        Assert.Contains(resumed.Models(), m => m.Z < 0);
    }

    [Fact]
    public void MutedMusicAndSoundStayMutedAfterARestartOfTheProgramAndRestartBeginsAFreshRun()
    {
        string data = PlayerRun.Save(wave: 4, hp: 12, board: "2=Knight_1", bench: "0=Archer_1");
        var first = PlayerRun.Start("wait 3.5;" + Settings + "click SettingUI/Frame/Music/Handler;click SettingUI/Frame/Sound/Handler;" +
            "wait 0.5;click SettingUI/Frame/CloseBtn;click ShopUI/Frame/Items/Item0/Buy;wait 1", data);
        // The trailer sound is printed before the mute clicks, so audio was on at the start.
        Assert.Contains("sound: Kings Trailer", first.Out);
        // Everything after "> wait 0.5", including the shop purchase, must print no sound line.
        Assert.DoesNotContain("sound:", first.Out.Substring(first.Out.IndexOf("> wait 0.5")));
        var second = PlayerRun.Start("wait 3.5;show;" + Settings + "click SettingUI/Frame/RestartBtn;wait 3;show", data);
        Assert.True(first.Clean && second.Clean, first.Err + second.Err);
        // The second start plays nothing at all, so the mute was stored in the data folder and
        // read back.
        Assert.DoesNotContain("sound:", second.Out);
        Assert.Equal("Wave 4/20", second.Screen(0)["PlayerStatusUI/Frame/Top/Wave"]);
        Assert.Contains(AdLabel, second.Screen(0).Keys);
        // The resumed save has one board role, the Knight in slot 2.
        Assert.Single(second.Models(0), m => m.Z < 0);
        // The fresh run: wave 1, full HP, starting gold, an empty board and no ad offer left over.
        var fresh = second.Screen(1);
        Assert.Equal("Wave 1/20", fresh["PlayerStatusUI/Frame/Top/Wave"]);
        Assert.Equal("30", fresh["PlayerStatusUI/Frame/Top/HpTxt"]);
        Assert.Equal("2", fresh["PlayerStatusUI/Frame/Coin"]);
        Assert.DoesNotContain(AdLabel, fresh.Keys);
        Assert.DoesNotContain(second.Models(1), m => m.Z < 0);
    }

    [Fact]
    public void RestartInTheMiddleOfAFightDropsTheShotsInFlightAndBeginsAFreshRun()
    {
        var run = PlayerRun.Start("wait 3;click PlayerStatusUI/Frame/StartFightBtn;wait 1.7;" + Settings + "click SettingUI/Frame/RestartBtn;wait 3;show",
            PlayerRun.Save(wave: 10, level: 10, exp: 200, board: "0=Archer_1,1=Gunner_1,2=Ninja_1,3=Priest_1"));
        Assert.True(run.Clean, run.Err);
        Assert.Equal("Wave 1/20", run.Screen()["PlayerStatusUI/Frame/Top/Wave"]);
        Assert.Contains("ShopUI/Frame/Items/Item0/Name", run.Screen().Keys);
    }

    [Fact]
    public void TheFourthWaveOffersTheAdWhichGivesThreeToFiveGoldOnce()
    {
        var run = PlayerRun.Start("wait 3.5;show;click PlayerStatusUI/Frame/AdBtn;show;click PlayerStatusUI/Frame/AdBtn;show", PlayerRun.Save(wave: 4, hp: 12, board: "2=Knight_1", bench: "0=Archer_1"));
        Assert.True(run.Clean, run.Err);
        Assert.Equal("Watch ad", run.Screen(0)[AdLabel]);
        int before = int.Parse(run.Screen(0)["PlayerStatusUI/Frame/Coin"]);
        int after = int.Parse(run.Screen(1)["PlayerStatusUI/Frame/Coin"]);
        // The first ad click adds 3 to 5 gold and removes the ad label; the second click, with the
        // button gone, leaves the coin unchanged.
        Assert.InRange(after - before, 3, 5);
        Assert.DoesNotContain(AdLabel, run.Screen(1).Keys);
        Assert.Equal(after.ToString(), run.Screen(2)["PlayerStatusUI/Frame/Coin"]);
    }

    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        // The language reaches the start through LANG and LC_ALL; each start gets its own new data
        // folder.
        var zh = PlayerRun.Start("wait 3.5;show", null, "zh_CN.UTF-8");
        var en = PlayerRun.Start("wait 3.5;show", null, "en_US.UTF-8");
        Assert.True(zh.Clean && en.Clean, zh.Err + en.Err);
        Assert.Equal("准备阶段", zh.Screen()["PlayerStatusUI/Frame/Top/Phase"]);
        Assert.Equal("波次 1/20", zh.Screen()["PlayerStatusUI/Frame/Top/Wave"]);
        Assert.Equal("Preparing", en.Screen()["PlayerStatusUI/Frame/Top/Phase"]);
    }
}
