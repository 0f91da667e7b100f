/*
 * Unity entry point for a battle scene. Awake builds a Container of effect, projectile, message
 * and pool aspects, publishes the static Instance, opens the battle UIs and registers one grid per
 * scene node for each side. Start plays music, starts the container aspects and then the
 * BattleCenter. Every frame, Update ticks the container before the BattleCenter, and OnDestroy
 * hands teardown to the container.
 */
using System;
using UnityEngine;

public class BattleMono : MonoBehaviour
{
    public GroupNodes[] GroupNodes;
    public Color[] RareColors;
    public Transform UnitParent;
    public static BattleMono Instance { get; private set; }
    private Container m_battle;

    private void Awake() {
        // SetupBattle runs before Instance is assigned, so the aspects exist before GetSystem can
        // reach them.
        SetupBattle();
        Instance = this;
        UIManager.OpenUI<BattleInfoUI>();
        UIManager.OpenUI<BattleEffectUI>();
        UIManager.OpenUI<KeepGridsUI>();
        // GroupNodes[0] holds the player side and GroupNodes[1] the enemy side; each grid is named
        // by its index, such as "0", "1" and so on.
        var playerNodes = GroupNodes[0].Nodes;
        for (int i = 0; i < playerNodes.Length; ++i)
        {
            Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids.Add(new BattleGrid(playerNodes[i].GetComponent<BaseGridHandler>(), i.ToString()));
        }
        var enemyNodes = GroupNodes[1].Nodes;
        for (int i = 0; i < enemyNodes.Length; i++)
        {
            Singleton<BattleCenter>.Instance.GridCenter.EnemyGrids.Add(new EnemyGrid(enemyNodes[i].GetComponent<BaseGridHandler>(), i.ToString()));
        }
    }
    private void Start() {
        Singleton<AudioManager>.Instance.PlayMusic("Kings Trailer");
        // Aspects get OnStart before the battle begins, so systems such as the effect parent and
        // message observers are ready first.
        m_battle.OnStart();
        Singleton<BattleCenter>.Instance.StartBattle();
    }
    private void OnDestroy() {
        m_battle.OnDestroy();
    }
    private void Update() {
        m_battle.OnUpdate(Time.deltaTime);
        Singleton<BattleCenter>.Instance.Update();
    }
    /// <summary>
    /// Looks up an aspect through the static Instance, so calling this before Awake has run fails
    /// with a null reference.
    /// </summary>
    public static T GetSystem<T>() where T : IAspect
    {
        return Instance.m_battle.GetAspect<T>();
    }    
    // The method that let us set things up.
    private void SetupBattle()
    {

        // We create a Container object.
        m_battle = new Container();

        // We add all of our Aspect objects to it.
        m_battle.AddAspect<EffectSystem>();
        m_battle.AddAspect<ProjectileSystem>();
        m_battle.AddAspect<HandleMsgSystem>();
        m_battle.AddAspect<PoolSystem>();
    }
}

/// <summary>
/// Serializable so each side's node array can be filled in the Unity inspector.
/// </summary>
[Serializable]
public class GroupNodes
{
    public Transform[] Nodes;
}
