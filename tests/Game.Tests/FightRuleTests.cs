using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Fights in process: the Battle scene that the start builds, with roles set by hand.</summary>
[Collection("Game")]
public class FightRuleTests
{
    static BattleCenter Center { get { return Singleton<BattleCenter>.Instance; } }

    // Floating texts shown during the fight, with the role model they stand on.
    static readonly List<(Transform On, string Text)> m_infos = new List<(Transform, string)>();

    /// <summary>
    /// A fresh run with the wave's enemy taken off, the given roles on the first slots of each
    /// side (players first row at z -1, enemies at z 1), the fight started and the 1.25 s banner
    /// passed.
    /// </summary>
    (List<Role> P, List<Role> E) Fight(string[] players, string[] enemies, int seed = 1)
    {
        if (BattleMono.Instance == null)
        {
            MethodInfo build = Type.GetType("Program, Player").GetMethod("BuildBattle", BindingFlags.NonPublic | BindingFlags.Static);
            SceneManager.RegisterScene("Battle", () => build.Invoke(null, null));
            SceneManager.LoadScene("Battle");
            Engine.Step();
            Singleton<MsgManager>.Instance.AddObserver("BattleShowInfo", m => m_infos.Add(((Transform)m[1], m[2] as string ?? "")));
        }
        GameFixture.NewRun();
        GameDataManager.Instance.Save();
        Center.StartBattle();
        foreach (BaseGrid grid in Center.GridCenter.EnemyGrids.Where(g => g.Item != null))
        {
            grid.OnItemExit();
        }
        Center.BattleData.Level = 10;
        var p = players.Select((id, i) => Put(Center.GridCenter.PlayerGrids[i], id)).ToList();
        var e = enemies.Select((id, i) => Put(Center.GridCenter.EnemyGrids[i], id)).ToList();
        UnityEngine.Random.InitState(seed);
        Center.ChangeBattleStage(eBattleStage.Attack);
        Engine.Run(1.3f);
        m_infos.Clear();
        return (p, e);
    }

    static Role Put(BaseGrid grid, string id)
    {
        var role = new Role();
        role.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", id));
        grid.OnItemInit(role);
        return role;
    }

    static float Hp(Role role) { return role.PropertyGroup.DynamicPropertys[PropertyType.Health]; }

    static float Power(Role role) { return role.PropertyGroup.DynamicPropertys[PropertyType.Power]; }

    static void Set(Role role, PropertyType type, float value)
    {
        role.PropertyGroup.Propertys[type] = value;
        if (type == PropertyType.Health || type == PropertyType.Power)
        {
            role.PropertyGroup.DynamicPropertys[type] = value;
        }
    }

    bool Shown(Role on, string text) { return m_infos.Any(i => i.On == on.Model.transform && i.Text == text); }

    // The power skill of players[0] goes off at once: its power is full when the banner ends.
    (List<Role> P, List<Role> E) Cast(string[] players, string[] enemies, float seconds, Action<List<Role>, List<Role>> setup = null)
    {
        var fight = Fight(players, enemies);
        foreach (Role role in fight.E)
        {
            Set(role, PropertyType.Health, 5000);
        }
        Set(fight.P[0], PropertyType.Health, 5000);
        fight.P[0].PropertyGroup.DynamicPropertys[PropertyType.Power] = 100;
        setup?.Invoke(fight.P, fight.E);
        Engine.Run(seconds);
        return fight;
    }

    [Fact]
    public void DamageTakesDodgeThenCritThenTheTargetsArmourAndGivesBothSidesPower()
    {
        var (p, e) = Fight(new[] { "Knight_1" }, new[] { "Knight_1" });
        Role a = p[0], t = e[0];
        float Hit()
        {
            float hp = Hp(t);
            a.AttackTarget(t);
            return hp - Hp(t);
        }
        Set(t, PropertyType.Health, 5000);
        Set(a, PropertyType.Attack, 100);
        Set(a, PropertyType.Critical, 0);
        // The attacker's own armour plays no part.
        Set(a, PropertyType.Armor, 80);
        Set(t, PropertyType.Armor, 20);
        float power = Power(a), tpower = Power(t);
        Assert.InRange(Hit(), 48f, 52f);
        Assert.Equal(power + 15, Power(a));
        Assert.Equal(tpower + 15, Power(t));
        // Armour below -10 counts as -10: twice the damage.
        Set(t, PropertyType.Armor, -30);
        Assert.InRange(Hit(), 192f, 208f);
        Set(t, PropertyType.Armor, 0);
        Set(a, PropertyType.Critical, 100);
        Set(a, PropertyType.CriticalDamage, 0.5f);
        Assert.InRange(Hit(), 144f, 156f);
        Set(t, PropertyType.Dodge, 100);
        m_infos.Clear();
        Assert.Equal(0, Hit());
        Assert.True(Shown(t, "Miss"));
        Set(a, PropertyType.Accuracy, 100);
        Assert.True(Hit() > 0);
    }

    [Fact]
    public void TargetIsTheNearestLivingEnemyInWarnRangeAndTheAttackWaitsForAttackRange()
    {
        // Player 0 stands at x -2.5; enemy 0 is 2 away, enemy 5 is 5.4 away.
        var (p, e) = Fight(new[] { "Archer_1", "Knight_1" }, new[] { "Knight_1", "Knight_1", "Knight_1", "Knight_1", "Knight_1", "Knight_1" });
        Assert.Same(e[0], p[0].PropertyGroup.Target);
        Assert.Same(e[1], p[1].PropertyGroup.Target);
        // The knight (range 1.5) walks up before it strikes; the archer (range 5) shoots at once.
        Assert.Equal(eActionState.Move, p[1].CurrentState);
        Assert.NotEqual(eActionState.Move, p[0].CurrentState);
        e[0].OnDamage(null, 10000);
        Engine.Run(1);
        Vector3 at = p[0].Model.transform.position;
        Assert.Same(e.Skip(1).OrderBy(x => (x.Model.transform.position - at).magnitude).First(), p[0].PropertyGroup.Target);
    }

    [Fact]
    public void BuffsOfOneGroupReplaceEachOtherAndALivedOneTakesItsChangeBack()
    {
        var (p, e) = Fight(new[] { "Knight_1" }, new[] { "Archer_1" });
        Role r = p[0];
        Set(r, PropertyType.Health, 5000);
        Set(e[0], PropertyType.Health, 5000);
        r.AddBuff(BaseBuff.CreateBuff("Buff_Warrior2"));
        r.AddBuff(BaseBuff.CreateBuff("Buff_Warrior3"));
        Assert.Equal(75, r.GetProperty(PropertyType.Attack));
        // A third one in the same frame replaces the live one, not the one already taken off.
        r.AddBuff(BaseBuff.CreateBuff("Buff_Warrior2"));
        Assert.Equal(60, r.GetProperty(PropertyType.Attack));
        r.AddBuff(BaseBuff.CreateBuff("Buff_Roar"));
        Assert.Equal(80, r.GetProperty(PropertyType.Attack));
        // A buff is found by its id: the Shadow bond skips an enemy that already carries its debuff.
        Assert.True(r.SkillGroup.ContainsBuff("Buff_Roar"));
        Engine.Run(6.1f);
        Assert.Equal(60, r.GetProperty(PropertyType.Attack));
    }

    [Fact]
    public void ALostRoundCostsTheSurvivorsLevelsAndTheStreakPaysGoldNextTurn()
    {
        var (p, e) = Fight(new[] { "Archer_1" }, new[] { "Knight_2", "Knight_3" });
        Center.BattleData.WinCount = 4;
        Center.BattleData.Wave = 9;
        p[0].OnDamage(null, 10000);
        Engine.Step();
        Assert.Equal(eBattleStage.Result, Center.CurrentStage);
        Assert.Equal(25, Center.BattleData.Hp);
        Assert.Equal((0, 1, 10, false), (Center.BattleData.WinCount, Center.BattleData.LoseCount, Center.BattleData.Wave, Center.BattleData.LastWin));
        Assert.Equal(eActionState.Cheer, e[0].CurrentState);
        // Next turn: 10% interest, wave income 3 (wave 9 on), streak gold by the loss count.
        Center.BattleData.Gold = 20;
        Center.BattleData.LoseCount = 5;
        Engine.Run(2.6f);
        Assert.Equal(eBattleStage.Wait, Center.CurrentStage);
        Assert.Equal(20 + 2 + 3 + 2, Center.BattleData.Gold);
        // A win pays its streak gold and one more.
        Center.BattleData.LastWin = true;
        Center.BattleData.WinCount = 7;
        Center.BattleData.Gold = 20;
        Center.ChangeBattleStage(eBattleStage.Wait);
        Assert.Equal(20 + 2 + 3 + 2 + 1, Center.BattleData.Gold);
    }

    [Fact]
    public void AFightStillOnAfter45SecondsEndsAsALoss()
    {
        var (p, e) = Fight(new[] { "Priest_1" }, new[] { "Knight_2" });
        Set(p[0], PropertyType.Health, 1e6f);
        Set(e[0], PropertyType.Health, 1e6f);
        Engine.Run(43.5f);
        Assert.Equal(eBattleStage.Attack, Center.CurrentStage);
        Engine.Run(0.5f);
        Assert.Equal(eBattleStage.Result, Center.CurrentStage);
        Assert.Equal(28, Center.BattleData.Hp);
    }

    [Fact]
    public void EveryPowerSkillDoesItsEffectWhenPowerIsFull()
    {
        string[] two = { "Knight_1", "Knight_1" }, six = { "Knight_1", "Knight_1", "Knight_1", "Knight_1", "Knight_1", "Knight_1" };
        // Skill damage is fixed: base + attack x rate, armour aside.
        var (p, e) = Cast(new[] { "Knight_1" }, two, 0.8f);
        Assert.True(Shown(e[0], "-90"));
        Assert.Equal(2, e[0].GetProperty(PropertyType.Armor));
        Assert.True(Power(p[0]) < 100);
        (p, e) = Cast(new[] { "Knight_3" }, two, 0.8f);
        Assert.True(Shown(e[0], "-283") && Shown(e[1], "-283"));
        (p, e) = Cast(new[] { "Archer_1" }, two, 2.5f);
        // Bleed takes 15 a second; Soul Fire sends its extra shots at 30% of attacks.
        Assert.True(Shown(e[0], "-95") && Shown(e[0], "-15") && Shown(e[1], "-50"));
        (p, e) = Cast(new[] { "Demon_3" }, six, 1.5f);
        Assert.True(Shown(e[5], "-676"));
        (p, e) = Cast(new[] { "Gladiator_1" }, two, 1.2f);
        Assert.Equal(2, m_infos.Count(i => i.On == e[0].Model.transform && i.Text == "-63"));
        Assert.True(Shown(p[0], "-13"));
        (p, e) = Cast(new[] { "Berserker_3" }, two, 0.8f);
        Assert.True(Shown(e[0], "-370") && Shown(p[0], "+185"));
        // The kunai flies to the enemy with the most health left.
        (p, e) = Cast(new[] { "Ninja_1" }, two, 1.6f);
        Assert.True(Shown(e[1], "-86"));
        Assert.Equal(eActionState.Diz, e[1].CurrentState);
        (p, e) = Cast(new[] { "Assassin_1" }, two, 0.8f);
        Assert.True(Shown(e[0], "-148"));
        Assert.Equal(eActionState.Diz, e[0].CurrentState);
        (p, e) = Cast(new[] { "Demon_1" }, two, 0.8f);
        Assert.True(Shown(e[0], "-135") && Shown(e[1], "-135"));
        Assert.Equal(eActionState.Diz, e[1].CurrentState);
        (p, e) = Cast(new[] { "Gunner_1" }, two, 1.5f);
        Assert.True(Shown(e[0], "-126") && Shown(e[1], "-126"));
        (p, e) = Cast(new[] { "Dragon_3" }, two, 1.5f);
        Assert.True(Shown(e[0], "-468"));
        Assert.Equal(0, Power(e[0]));
        // Ultrasonic's wave runs straight ahead and hits through its trigger.
        (p, e) = Cast(new[] { "Dragon_1" }, six, 2f);
        Assert.Equal(1, m_infos.Count(i => i.On == e[0].Model.transform && i.Text == "-130"));
        Assert.False(Shown(e[5], "-130"));
        // Heal goes to the weakest ally; the roar buffs the caster and up to two allies.
        (p, e) = Cast(new[] { "Priest_1", "Knight_1", "Knight_1" }, two, 1.5f, (p, _) => { p[1].PropertyGroup.DynamicPropertys[PropertyType.Health] = 20; Set(p[1], PropertyType.Armor, 1000); });
        Assert.InRange(Hp(p[1]), 200, 220);
        (p, e) = Cast(new[] { "Berserker_1", "Archer_1", "Archer_1" }, two, 0.8f);
        Assert.All(p, r => Assert.NotNull(r.SkillGroup.GetBuffByGroup("Roar")));
        Assert.Equal(90, p[0].GetProperty(PropertyType.Attack));
        // The buff's effect follows its role, which has walked on since.
        var follow = GameObject.Find("Effect Parent").GetComponentsInChildren<EffectHandler_Follow>().Single(f => f.Node == p[0].Model.transform);
        Assert.Equal(p[0].Model.transform.position + new Vector3(0, 1, 0), follow.transform.position);
        Assert.NotEqual(-1f, p[0].Model.transform.position.z);
    }

    [Fact]
    public void FatesCountAlliesOfOtherClassesAndPassivesHookTheAttack()
    {
        var (p, e) = Fight(new[] { "Knight_1", "Gladiator_1", "Ninja_1", "Assassin_1", "Priest_1" }, new[] { "Knight_1", "Knight_1" });
        // Warrior: two classes; Ranger: Ninja and Priest; Shadow (on the enemies): Ninja and Assassin.
        Assert.Equal(new float[] { 60, 70, 300 }, new[] { p[0].GetProperty(PropertyType.Attack), p[1].GetProperty(PropertyType.Attack), p[2].GetProperty(PropertyType.AttackSpeed) });
        Assert.All(e, r => Assert.Equal(3, r.GetProperty(PropertyType.Armor)));
        Assert.Equal(13, p[4].GetProperty(PropertyType.Armor));
        // Power Blade takes 20 power at each strike: more than the 15 the strike gives (the knight
        // here never strikes back).
        (p, e) = Cast(new[] { "Gladiator_1" }, new[] { "Knight_1" }, 3, (q, r) => { q[0].PropertyGroup.DynamicPropertys[PropertyType.Power] = 0; Set(r[0], PropertyType.AttackRange, -1); });
        Assert.True(Hp(e[0]) < 5000);
        Assert.Equal(0, Power(e[0]));
        // Lava Out burns 8 more with each hit on the same target.
        (p, e) = Cast(new[] { "Gunner_1" }, new[] { "Knight_1" }, 3, (q, _) => q[0].PropertyGroup.DynamicPropertys[PropertyType.Power] = 0);
        Assert.True(Shown(e[0], "-8") && Shown(e[0], "-16"));
        Assert.NotNull(e[0].SkillGroup.GetBuffByClass("LavaBuff"));
    }

    [Fact]
    public void AShotCastWithNoTargetLeftIsNotFired()
    {
        var (p, e) = Fight(new[] { "Archer_1", "Gunner_1" }, new[] { "Knight_1" });
        foreach (Role role in p)
        {
            role.PropertyGroup.Target = null;
            Assert.Null(Record.Exception(() => role.SkillGroup.Power.OnSkillActive()));
        }
    }

    [Fact]
    public void AStunnedCastGoesOffOnceWhenCastAgain()
    {
        var (p, e) = Cast(new[] { "Knight_1" }, new[] { "Knight_1" }, 0.1f);
        Assert.Equal(eActionState.Attack, p[0].CurrentState);
        p[0].SetState(eActionState.Diz, 0.3f);
        Engine.Run(1.5f);
        Assert.Equal(1, m_infos.Count(i => i.Text == "-90"));
    }
}
