using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

/// <summary>
/// Runs the start (example/Player) on typed commands with its own data folder, and reads what it
/// printed.
/// </summary>
public class PlayerRun
{
    public string Out;
    public string Err;
    public string DataPath;

    public static PlayerRun Start(string commands, string dataPath = null)
    {
        var run = new PlayerRun { DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName };
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["GAME_DATA_PATH"] = run.DataPath;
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
