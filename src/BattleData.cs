/*
 * Holds the state of one chapter run: chapter id, hp, gold, experience, level, wave, win and loss
 * counts, shop and roster slots, random seeds and flags. The XmlIgnore tables for experience,
 * gold, rarity weights and the card pool are rebuilt by ResetData on every construction, so only
 * the run values go through XML. Both constructors call ResetData before filling CardPool, because
 * the rarity buckets must already exist. The id-taking constructor also starts a fresh run from
 * the chapter config.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class BattleData
{
    [XmlIgnore]
    public Dictionary<int, int> ExpLevels;
    [XmlIgnore]
    public Dictionary<int, int> LevelGolds;
    [XmlIgnore]
    public Dictionary<int, int> WinGolds;
    [XmlIgnore]
    public Dictionary<int, int> LoseGolds;
    /// <summary>
    /// Keys 1 to 10 each map to a list of percentage weights summing to 100, with at most five
    /// entries, matching the five CardPool buckets.
    /// </summary>
    [XmlIgnore]
    public Dictionary<int, List<float>> Prioritys;
    /// <summary>
    /// The outer key is a role config's Rare value; the inner map counts copies per role id.
    /// </summary>
    [XmlIgnore]
    public Dictionary<int, Dictionary<string, int>> CardPool;
    public string ChapterId { get; set; }
    public int Hp { get; set; }
    public int Gold { get; set; }
    public int Exp { get; set; }
    public int Level { get; set; }
    public int Wave { get; set; }
    public int WinCount { get; set; }
    public int LoseCount { get; set; }
    public string[] Shops { get; set; }
    public string[] PlayerRoles { get; set; }
    public string[] KeepRoles { get; set; }
    public string[] Waves { get; set; }
    public bool Locked { get; set; }
    public int ShopRandomSeed { get; set; }
    public int EnemyRandomSeed { get; set; }
    public bool NeedShowAD { get; set; }
    public bool LastWin { get; set; }
    public float GoldRate = 0.1f;
    /// <summary>
    /// XmlSerializer needs a parameterless constructor; this one rebuilds the ignored tables and
    /// the pool and leaves the run values for deserialization to set.
    /// </summary>
    public BattleData()
    {
        ResetData();
        //初始化池子，筛选出1级的role进入池子
        foreach (Config cfg in Singleton<GameCenter>.Instance.GetConfigGroups("role", true))
        {
            // Only level-1 roles enter the pool; int.Parse throws if Level or Rare is not an
            // integer.
            if (int.Parse(cfg.GetData("Level")) == 1)
            {
                var rare = int.Parse(cfg.GetData("Rare"));
                // Each such role starts with 4 copies; a Rare value outside 1 to 5 throws
                // KeyNotFoundException because only those five buckets exist.
                CardPool[rare][cfg.Id] = 4;
            }
        }
    }
    public BattleData(string id)
    {
        ResetData();
        ChapterId = id;
        var chapterCfg = Singleton<GameCenter>.Instance.GetConfig("chapter", ChapterId);
        //获得波次信息
        Waves = chapterCfg.GetData("Waves").Split(';');
        // Fixed slot counts: 5 shop, 30 player and 8 keep slots, all starting null.
        Shops = new string[5];
        PlayerRoles = new string[30];
        KeepRoles = new string[8];
        Level = 0;
        Hp = 30;
        Gold = 1;
        Wave = 1;
        Locked = false;
        NeedShowAD = false;
        // Millisecond lies in 0 to 999, so this seed takes at most 1000 values.
        ShopRandomSeed = DateTime.Now.Millisecond;
        EnemyRandomSeed = UnityEngine.Random.Range(0, int.MaxValue);
        //初始化池子，筛选出1级的role进入池子
        foreach (Config cfg in Singleton<GameCenter>.Instance.GetConfigGroups("role", true))
        {
            if (int.Parse(cfg.GetData("Level")) == 1)
            {
                var rare = int.Parse(cfg.GetData("Rare"));
                CardPool[rare][cfg.Id] = 4;
            }
        }
    }
    private void ResetData()
    {
        // Keys run from 0 to 9 only; reading any other key through the indexer throws.
        ExpLevels = new Dictionary<int, int>(){
            { 0,1 },
            { 1,2 },
            { 2,3 },
            { 3,5 },
            { 4,9 },
            { 5,17 },
            { 6,33 },
            { 7,57 },
            { 8,89 },
            { 9,129 },
        };

        // Keys are sparse (1, 3, 9, 16), so an indexer read of an in-between key such as 2 throws;
        // the same holds for the win and lose tables.
        LevelGolds = new Dictionary<int, int>()
        {
            { 1,1 },
            { 3,2 },
            { 9,3 },
            { 16,4 },
        };

        WinGolds = new Dictionary<int, int>()
        {
            { 4,1 },
            { 7,2 },
            { 10,3 },
        };

        LoseGolds = new Dictionary<int, int>()
        {
            { 3,1 },
            { 5,2 },
            { 7,3 },
        };

        Prioritys = new Dictionary<int, List<float>>()
        {
            {1,new List<float>()
                {
                    100,
                }
            },
            {2,new List<float>()
                {
                    70,30,
                }
            },
            {3,new List<float>()
                {
                    60,35,5,
                }
            },
            {4,new List<float>()
                {
                    50,35,15,
                }
            },
            {5,new List<float>()
                {
                    40,35,23,2,
                }
            },
            {6,new List<float>()
                {
                    33,30,30,7,
                }
            },
            {7,new List<float>()
                {
                    30,30,30,10,
                }
            },
            {8,new List<float>()
                {
                    24,30,30,15,1,
                }
            },
            {9,new List<float>()
                {
                    22,30,25,20,3,
                }
            },
            {10,new List<float>()
                {
                    19,25,25,25,6,
                }
            },
        };

        CardPool = new Dictionary<int, Dictionary<string, int>>()
        {
            {1,new Dictionary<string, int>()},
            {2,new Dictionary<string, int>()},
            {3,new Dictionary<string, int>()},
            {4,new Dictionary<string, int>()},
            {5,new Dictionary<string, int>()},
        };
    }
}
