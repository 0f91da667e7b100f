/// <summary>
/// Shared game-wide declarations with no behaviour of their own: enums for combat, skills, UI
/// stacking and battle flow, delegate signatures for callbacks, and small interfaces for lifecycle
/// hooks (start, per-frame update, destroy), config-backed data and singletons. MsgDefine pairs
/// with MsgHandler: the constants are string message keys, and a handler receives whatever
/// arguments the sender supplied as an object array.
/// </summary>
public enum AttackRangeType
{
    melee,
    range,
}

public delegate bool BoolDelegate();
public delegate void ConfigDalegate(Config config);
public delegate void FloatDelegate(float f);
public delegate string FuncStringDelegate();
public interface IAspect
{
    IContainer Container { get; set; }
}

public interface ICfgData
{
    /// <summary>
    /// Both the id and the field values arrive as strings, so any typed value has to be converted
    /// by the implementer.
    /// </summary>
    void InitCfgId(string f);

    void InitValue(string fname, string f);

    string GetCfgId();
}

public interface IDestroy
{
    void OnDestroy();
}
/// <summary>
/// The new() constraint guarantees T has a public parameterless constructor, so an implementation
/// can create the instance without arguments.
/// </summary>
public interface ISingleton<T> where T : new()
{
    T Instance { get; }
}

public interface IStart
{
    void OnStart();
}

public interface IUpdate
{
    void OnUpdate(float deltaTime);
}

public enum InfoType
{
    PlayerLifeBar,
    EnemyLifeBar,
    Damage,
    Critical,
    Miss,
    Heal,
    /// <summary>
    /// MaxCount comes last, so its value (6) equals the number of entries before it and can size
    /// arrays indexed by InfoType.
    /// </summary>
    MaxCount,
}

public delegate void IntDelegate(int f);

public enum LanguageType
{
    cn,
    en,
}

public static class MsgDefine
{

    public const string REFRESH_PLAYER_EXP = "RefreshPlayerExp";
    public const string REFRESH_PLAYER_HP = "RefreshPlayerHP";
    public const string REFRESH_PLAYER_COIN = "RefreshPlayerCoin";
    public const string REFRESH_PLAYER_INCOME = "RefreshPlayerIncome";
    public const string REFRESH_PLAYER_TEAMCOUNT = "RefreshPlayerTeamCount";

    public const string REFRESH_BATTLE_ATTACK_TIME = "RefreshBattleAttackTime";
    public const string REFRESH_BATTLE_WAIT_TIME = "RefreshBattleWaitTime";
    public const string REFRESH_BATTLE_WAVE = "RefreshBattleWave";
    public const string BATTLE_STATE_ENTER_WAIT = "BattleStateEnterWait";
    public const string BATTLE_STATE_ENTER_ATTACK = "BattleStateEnterAttack";

    public const string POSITION_ROLE_CARD = "PositionRoleCard";
    public const string MOVE_ROLE_CARD_TO_GRID = "MoveRoleCardToGrid";
    public const string BATTLE_SHOW_GRID = "BattleShowGrid";                      
    public const string BATTLE_HIDE_GRID = "BattleHideGrid";
    public const string BATTLE_SHOW_ARROW = "BattleShowArrow";
    public const string BATTLE_MOVE_ARROW = "BattleMoveArrow";
    public const string BATTLE_HIDE_ARROW = "BattleHideArrow";

    public const string BATTLE_SHOW_INFO = "BattleShowInfo";

    public const string REFRESH_SHOP_ITEM = "RefreshShopItem";

    public const string SHOW_ROLE_DETAIL = "ShowRoleDetail";

    public const string ADS_SHOW_REWARD = "AdsShowReward";
    public const string ADS_REWARD_DONE = "AdsRewardDone";
}

/// <summary>
/// The payload is untyped: a handler reads msg by position and casts each element to the type the
/// sender passed.
/// </summary>
public delegate void MsgHandler(params object[] msg);

public enum PropertyType
{
    None,
    // 战斗属性
    Health,              // 生命  
    HealthReg,           // 生命回复
    Power,               // 能量
    PowerReg,            // 能量回复
    /// <summary>
    /// Explicit values open gaps: Health through PowerReg are 1 to 4, this entry is 10 and
    /// WarnRange is 14.
    /// </summary>
    AttackRange = 10,    // 攻击范围 = 攻击范围据点数*格子大小
    AttackSpeed,         // 攻击速度 单次攻击时间（单位：秒）
    MoveSpeed,           // 移动速度
    Volume,              // 体积
    WarnRange,           // 警觉范围

    // 基础属性
    Attack = 40,         // 攻击力
    Armor,               // 防御力
    Ignore,              // 忽视防御
    IgnorePerc,          // 忽视防御一定百分比
    Draw,                // 吸血
    Critical,            // 暴击
    CriticalDamage,      // 暴击伤害
    Accuracy,            // 命中等级
    Dodge,               // 闪避等级
    Reduction,           // 伤害减免
    AttackPerc,          // 伤害提升

    // 附加属性
    mAttack = 60,        // 攻击力
    mArmor,              // 防御力
    mIgnore,             // 穿透
    mIgnorePerc,         // 穿透
    mDraw,               // 吸血
    mCritical,           // 暴击
    mCriticalDamage,     // 暴击伤害
    mAccuracy,           // 命中等级
    mDodge,              // 闪避等级
    mReduction,          // 伤害减免
    mAttackPerc,         // 伤害提升
}

public enum SkillRangeType       
{
    none,
    circle,
    all,
}
public enum SkillTargetType
{
    none,
    self,
    target,
    enemy,
    friend,
}

public enum SkillType
{
    none,
    attack,
    active,
    passive,
}


public delegate void StrDelegate(string f);

public enum TargetSelectType
{
    none,
    random,
    closest,
    farest,
}

public enum UIStackIndex
{
    /// <summary>
    /// Declared bottom to top, so the values 0, 1 and 2 follow stacking order.
    /// </summary>
    StackBottom,
    StackNormal,
    StackTop
}

public enum UIType
{
    TypeNormal,
    TypeFullScreen,
    TypeModel,
    TypeModelStay,
}

public delegate void VoidDelegate();

// 状态
public enum eActionState  
{
    /// <summary>
    /// None is 0, the default for an unassigned field of this enum; eBattleStage and eCamp start
    /// with None the same way.
    /// </summary>
    None,
    Wait,
    Idle,
    Move,
    Attack,
    Diz,
    Cheer,
    Dead,
}

public enum eBattleStage
{
    None,
    Wait,
    Attack,
    Result,
}

public enum eCamp
{
    None,
    Player,
    Monster,
}
public enum ePrjType
{
    RangePrj,
    DelayPrj,
}
public enum eTriggerType
{
    role,
    skill,
}
