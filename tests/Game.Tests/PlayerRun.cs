using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the start (example/Player) on typed commands with its own data folder, and reads what it
/// printed.
/// </summary>
public class PlayerRun
{
    public string Out;
    public string Err;
    public string DataPath;

    /// <summary>The start on these commands; a language sets the system language by the environment.</summary>
    public static PlayerRun Start(string commands, string dataPath = null, string language = null)
    {
        var run = new PlayerRun { DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName };
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["GAME_DATA_PATH"] = run.DataPath;
        if (language != null)
        {
            info.Environment["LANG"] = info.Environment["LC_ALL"] = language;
        }
        using (Process process = Process.Start(info))
        {
            var err = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
            process.StandardInput.Close();
            run.Out = process.StandardOutput.ReadToEnd();
            run.Err = err.Result;
            process.WaitForExit();
        }
        return run;
    }

    /// <summary>
    /// A data folder holding a save in the form GameDataManager writes, which the start resumes:
    /// shop, board and bench as "slot=role" lists; shop and enemy seeds 7 (the enemies of wave 1 are
    /// one Knight_1, of wave 10 five roles of 8 stars in all). The start adds its income and 1 exp.
    /// </summary>
    public static string Save(int wave = 1, int hp = 30, int gold = 10, int level = 1, int exp = 1, string shops = "",
        string board = "", string bench = "", bool locked = false, int endWave = 20)
    {
        string Slots(int n, string spec)
        {
            var slots = new string[n];
            foreach (string[] kv in spec.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('=')))
            {
                slots[int.Parse(kv[0])] = kv[1];
            }
            return string.Concat(slots.Select(s => s == null ? "<string xsi:nil=\"true\" />" : "<string>" + s + "</string>"));
        }
        string dir = Directory.CreateTempSubdirectory("game").FullName;
        File.WriteAllText(Path.Combine(dir, "GameData.xml"), "<GameData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><playerdata><BattleData>"
            + $"<ChapterId>1</ChapterId><Hp>{hp}</Hp><Gold>{gold}</Gold><Exp>{exp}</Exp><Level>{level}</Level><Wave>{wave}</Wave>"
            + $"<Shops>{Slots(5, shops)}</Shops><PlayerRoles>{Slots(30, board)}</PlayerRoles><KeepRoles>{Slots(8, bench)}</KeepRoles>"
            + $"<Locked>{locked.ToString().ToLower()}</Locked><ShopRandomSeed>7</ShopRandomSeed><EnemyRandomSeed>7</EnemyRandomSeed>"
            + $"</BattleData><EndWave>{endWave}</EndWave></playerdata></GameData>");
        return dir;
    }

    /// <summary>The role models of the n-th `show`: name and position.</summary>
    public List<(string Name, float X, float Z)> Models(int n = -1)
    {
        var models = new List<(string, float, float)>();
        foreach (string line in Block(n).Split('\n'))
        {
            if (line.StartsWith("model "))
            {
                string[] p = line.Substring(6).Split(new[] { " = (", ", ", ")" }, StringSplitOptions.None);
                models.Add((p[0], float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[3], CultureInfo.InvariantCulture)));
            }
        }
        return models;
    }

    string Block(int n)
    {
        string[] shows = Out.Split("> show\n");
        return shows[n < 0 ? shows.Length + n : n + 1].Split("\n>")[0];
    }

    /// <summary>
    /// The lines of the n-th `show` (0 = first, -1 = last) as path -> value; repeated paths keep
    /// the first value.
    /// </summary>
    public Dictionary<string, string> Screen(int n = -1)
    {
        var screen = new Dictionary<string, string>();
        foreach (string line in Block(n).Split('\n'))
        {
            int eq = line.IndexOf(" = ");
            if (eq > 0)
            {
                screen.TryAdd(line.Substring(0, eq), line.Substring(eq + 3));
            }
        }
        return screen;
    }

    /// <summary>Standard error carries no exception.</summary>
    public bool Clean { get { return !Err.Contains("Exception") && !Err.Contains("Error:"); } }
}
