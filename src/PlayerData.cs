/*
 * Holds the player's data as a singleton, with a default name and an EndWave of 20.
 */
using UnityEngine;

public class PlayerData : Singleton<PlayerData>
{
    public int id;
    public string name;

    /// <summary>
    /// 当前最大关卡
    /// </summary>
    public int LevelId;

    public BattleData BattleData;

    public int EndWave { get; set; }

    public PlayerData()
    {
        name = "无名";
        EndWave = 20;
    }

    
}
