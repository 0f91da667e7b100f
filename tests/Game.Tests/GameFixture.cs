using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// In-process tests share the game's singletons, so they run one at a time in this collection, on
/// a game booted once the way GameBase boots it, with a fresh data folder.
/// </summary>
public class GameFixture
{
    public GameFixture()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory("game").FullName);
        new GameObject("GameBase").AddComponent<GameBase>();
        GameDataManager.Instance.Load();
    }

    /// <summary>A fresh run, as BattleCenter starts one, with the given seeds.</summary>
    public static BattleData NewRun(int shopSeed = 1, int enemySeed = 1)
    {
        var data = new BattleData(1.ToString()) { ShopRandomSeed = shopSeed, EnemyRandomSeed = enemySeed };
        GameDataManager.Instance.gameData.playerdata.BattleData = data;
        Singleton<BattleCenter>.Instance.BattleData = data;
        return data;
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
