/*
 * Represents one battlefield unit. OnInit builds its PropertyGroup, SkillGroup, a state machine of
 * ActionState objects keyed by eActionState and the animation-event callbacks, and must run before
 * Update or any combat call. InitModel assembles the scene object from pooled prefabs and routes
 * the model's AnimCaller events into AnimCall; DestroyModel returns those parts. Combat goes
 * through AttackTarget, which rolls dodge and critical chances, applies armor and the Draw heal,
 * grants Power to both sides and hands the damage to the target's OnDamage, which lowers dynamic
 * Health and switches to Dead at zero. SetState always exits the current state before starting the
 * next.
 */
using Battle.Skill;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// 战场角色类
/// 所有战场角色的父类，包含角色的属性和技能
/// </summary>
public class Role : Unit
{
    private const string ROLE_BASE_PATH = "Prefab/Roles/Role_Base";
    private const string ROLE_CARD_PATH = "Prefab/UI/Role_Card";

    public PropertyGroup PropertyGroup;
    public SkillGroup SkillGroup;

    public Dictionary<string, Action> AnimCall;
    /// <summary>
    /// Created once in OnInit; Update, SetState and AnimCall index it by CurrentState, so every
    /// state that is entered needs an entry.
    /// </summary>
    private Dictionary<eActionState, ActionState> ActionStates;

    public eActionState CurrentState { get; set; }

    public Animator Animator { get; set; }
    /// <summary>
    /// 角色模型.
    /// </summary>
    public GameObject Model { get; set; }

    /// <summary>
    /// 角色卡片
    /// </summary>
    public GameObject Card { get; set; }
    /// <summary>
    /// 角色配置
    /// </summary>
    public Config Config { get; private set; }
    /// <summary>
    /// 角色能否被收割技能清空
    /// </summary>
    public bool CanReap { get; set; }
    /// <summary>
    /// OnDead fires only on a lethal hit; OnDestory also fires when InitModel replaces an existing
    /// model.
    /// </summary>
    public Action OnDead;
    public Action OnDestory;
    /// <summary>
    /// Receives the attacker and damage only for hits that leave the role alive.
    /// </summary>
    public MsgHandler DamageDel;

    public override void OnInit(Config config)
    {
        Config = config;
        PropertyGroup = new PropertyGroup(Config);
        SkillGroup = new SkillGroup(this);
        ActionStates = new Dictionary<eActionState, ActionState>()
        {
            {eActionState.Wait  ,new WaitState(this)  },
            {eActionState.Move  ,new MoveState(this)  },
            {eActionState.Dead  ,new DeadState(this)  },
            {eActionState.Idle  ,new IdleState(this)  },
            {eActionState.Attack,new AttackState(this)},
            {eActionState.Cheer ,new CheerState(this) },
            {eActionState.Diz   ,new DizState(this)   },
        };
        // Keys are animation event names relayed by AnimCaller; "AttackPoint" does nothing, and
        // any name not listed throws in InitModel's handler.
        AnimCall = new Dictionary<string, Action>()
        {
            {"AttackPoint",()=>{} },
            {"ActionDone",()=>{ActionStates[CurrentState].OnMsg("ActionDone");} },
        };
        // Assigned directly, so no OnExit or OnStart runs here; InitModel's SetState(Wait) later
        // exits and restarts Wait.
        CurrentState = eActionState.Wait;
    }

    public override void Update()
    {
        // The current state updates before skills on every frame.
        ActionStates[CurrentState].Update();
        SkillGroup.Update();
    }

    /// <summary>
    /// Types absent from Propertys read as 0, so Accuracy and Draw stay 0 until some code adds
    /// them.
    /// </summary>
    public float GetProperty(PropertyType type)
    {
        if (PropertyGroup.Propertys.ContainsKey(type))
        {
            return PropertyGroup.Propertys[type];
        }
        return 0;
    }

    /// <summary>
    /// 实例化模型.
    /// </summary>
    public void InitModel(Vector3 pose, Quaternion rotation)
    {
        if (Card != null)
        {
            GameObject.Destroy(Card);
        }
        // An existing model goes back to its pools and listeners hear OnDestory before the new one
        // is built.
        if (Model != null)
        {
            DestroyModel();
            OnDestory?.Invoke();
        }
        BattleMono.GetSystem<PoolSystem>().CheckPool(ROLE_BASE_PATH);
        Model = PoolManager.Dequeue(ROLE_BASE_PATH).gameObject;
        Model.SetActive(true);
        Model.transform.SetParent(BattleMono.Instance.UnitParent);
        Model.transform.localPosition = pose;
        Model.transform.localRotation = rotation;
        Model.GetComponent<NavMeshAgent>().enabled = true;
        GameObject model;
        // Gladiator models come from ResourceManager and are destroyed in DestroyModel, while
        // others are pooled; both branches must stay matched with DestroyModel.
        if (Config.GetData("Class") == "Gladiator")
        {
            model = ResourceManager.AllocObjectSync(Config.GetData("Model"));
        }
        else
        {
            BattleMono.GetSystem<PoolSystem>().CheckPool(Config.GetData("Model"));
            model = PoolManager.Dequeue(Config.GetData("Model")).gameObject;
        }
        model.SetActive(true);
        model.transform.SetParent(Model.transform);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        // Needs a RoleTrigger under the base prefab and an Animator with AnimCaller on the model;
        // a missing component makes these calls throw NullReferenceException.
        Model.GetComponentInChildren<RoleTrigger>().Role = this;
        Animator = model.GetComponent<Animator>();
        Animator.GetComponent<AnimCaller>().StrDelegate = (p) =>
        {
            if (AnimCall.ContainsKey(p))
            {
                AnimCall[p]();
            }
            else
            {
                throw new Exception("不存在动画回调" + p);
            }
        };
        Animator.CrossFadeInFixedTime("Ground", 0.15f);
        // Targeting and the death flag are reset so a reused role starts clean; dynamic Health and
        // Power are not reset here.
        SetState(eActionState.Wait);
        PropertyGroup.Target = null;
        PropertyGroup.TargetRange = 0f;
        PropertyGroup.IsDead = false;
    }
    /// <summary>
    /// 销毁角色模型
    /// </summary>
    public void DestroyModel()
    {
        if (Model != null)
        {
            SkillGroup.Clear();
            PoolManager.Enqueue(Model.GetComponent<Poolable>());
            if (Config.GetData("Class") == "Gladiator")
            {
                // Child index 1 is the model attached by InitModel, which holds only while the
                // base prefab has exactly one child of its own.
                GameObject.Destroy(Model.transform.GetChild(1).gameObject);
            }
            else
            {
                PoolManager.Enqueue(Model.transform.GetChild(1).GetComponent<Poolable>());
            }
            Model = null;
        }
    }

    public GameObject CreatCard(Vector3 pos, bool isUIPosition)
    {
        if (Card != null)
        {
            GameObject.Destroy(Card);
        }
        // The card is parented under KeepGridsUI; pos and isUIPosition go out in the message for
        // placement.
        Card = GameObject.Instantiate(ResourceManager.LoadPrefabSync(ROLE_CARD_PATH) as GameObject, pos
            , Quaternion.identity, UIManager.GetUI<KeepGridsUI>().transform);
        Card.GetComponent<RoleCardItem>().Setup(this);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.POSITION_ROLE_CARD, Card.transform, pos, isUIPosition);
        return Card;
    }

    public void DestroyCard()
    {
        if (Card != null)
        {
            GameObject.Destroy(Card);
        }
    }
    /// <summary>
    /// 添加Buff
    /// </summary>
    /// <param name="buff"></param>
    public void AddBuff(BaseBuff buff)
    {
        // Dead roles ignore new buffs.
        if (PropertyGroup.IsDead)
        {
            return;
        }
        buff.InitBuff(this);

        //先把组内其他buff清除
        var b = SkillGroup.GetBuffByGroup(buff.Config.GetData("Group"));
        // Only one buff per Group survives: an existing buff of the same Group is cleared before
        // the new one is added.
        b?.Clear();
        SkillGroup.AddBuff(buff);
    }

    public void AttackTarget(Role target)
    {
        if (target == null)
        {
            return;
        }
        if (target.CurrentState == eActionState.Dead)
        {
            return;
        }
        //先进行闪避计算
        float dmg; bool isCri = false;
        // Miss when Dodge minus Accuracy is at least r: Dodge 20 and Accuracy 5 miss about 15% of
        // swings.
        var r = UnityEngine.Random.Range(0f, 100f);
        if (target.GetProperty(PropertyType.Dodge) - GetProperty(PropertyType.Accuracy) >= r)
        {
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_INFO, InfoType.Miss, target.Model.transform, TextManager.GetText("UI_Miss"));
            Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_Dodge", 0.1f);
            return;
        }
        // Attack 100 with AttackPerc 0.2 gives 120, scaled by a random factor within ±4%.
        dmg = GetProperty(PropertyType.Attack) * (1 + GetProperty(PropertyType.AttackPerc)) * (1 + UnityEngine.Random.Range(-0.04f, 0.04f));
        //进行暴击计算
        r = UnityEngine.Random.Range(0f, 100f);
        // Critical is a percentage; CriticalDamage 0.5 multiplies damage by 1.5.
        if (GetProperty(PropertyType.Critical) >= r)
        {
            isCri = true;
            dmg *= 1 + GetProperty(PropertyType.CriticalDamage);
            Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_HitCri", 0.1f);
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayOnceSingle(new string[] { "Battle_Hit", "Battle_Hit2", "Battle_Hit3", "Battle_Hit4", "Battle_Hit5" }, 0.1f);
        }
        //进行护甲计算
        dmg *= 20 / (Mathf.Max(-10, target.GetProperty(PropertyType.Armor)) + 20);
        if (GetProperty(PropertyType.Draw) > 0)
        {
            // Heals the attacker by a fraction of final damage: Draw 0.1 on 50 damage heals 5.
            OnHeal(GetProperty(PropertyType.Draw) * dmg);
        }
        // Both sides gain Power on every hit that is not dodged, capped by their Power property,
        // before damage is applied.
        PropertyGroup.AddPropertyDynamic(PropertyType.Power, GetProperty(PropertyType.PowerReg));
        target.PropertyGroup.AddPropertyDynamic(PropertyType.Power, target.GetProperty(PropertyType.PowerReg));
        target.OnDamage(this, dmg, isCri);
    }

    public void OnDamage(Role attacker, float dmg, bool isCri = false)
    {
        if (CurrentState == eActionState.Dead)
        {
            return;
        }
        // Health returned is already floored at 0; the floating text shows the rounded damage, not
        // the health actually lost.
        float health = PropertyGroup.RemovePropertyDynamic(PropertyType.Health, dmg);
        if (isCri)
        {
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_INFO, InfoType.Critical, Model.transform, "-" + Mathf.Round(dmg));
        }
        else
        {
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_INFO, InfoType.Damage, Model.transform, "-" + Mathf.Round(dmg));
        }
        if (health <= 0)
        {
            // IsDead is set before the state change so AddBuff already refuses buffs while death
            // callbacks run.
            PropertyGroup.IsDead = true;
            SetState(eActionState.Dead);
            OnDead?.Invoke();
            OnDestory?.Invoke();
        }
        else
        {
            DamageDel?.Invoke(attacker, dmg);
        }
    }
    /// <summary>
    /// 治疗
    /// </summary>
    /// <param name="num"></param>
    public void OnHeal(float num)
    {
        if (CurrentState == eActionState.Dead)
        {
            return;
        }
        // Healing is capped at max Health, while the text shows the requested amount.
        PropertyGroup.AddPropertyDynamic(PropertyType.Health, num);
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_SHOW_INFO, InfoType.Heal, Model.transform, "+" + Mathf.Round(num));
        BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_HealOnce", Model);
    }

    public void SetState(eActionState state, params object[] p)
    {
        // The old state's OnExit always runs first, so setting the current state again restarts
        // it.
        ActionStates[CurrentState].OnExit();
        CurrentState = state;
        ActionStates[CurrentState].OnStart(p);
    }
}
