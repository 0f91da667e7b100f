/*
 * Runs the timed fight round. On start it trims the player's board down to BattleData.Level roles,
 * then starts a 45-second countdown that is broadcast each second. After a 1.25-second lead-in it
 * sets every player and enemy role moving toward its camp's battle direction and fires their skill
 * groups' battle start. If the player has no roles at that point it goes straight to the Result
 * stage. The round also ends in the Result stage when the countdown reaches zero.
 */
using UnityEngine;

/// <summary>
/// 攻击阶段
/// </summary>
public class AttackStage : BattleStage
{
    /// <summary>
    /// Seconds since the stage began. It is counted only until the 1.25-second lead-in is reached,
    /// so the battle start runs once.
    /// </summary>
    private float stageTime;

    /// <summary>
    /// Fractional-second accumulator for the countdown. One whole second is taken off per tick and
    /// the remainder is kept, so 1.02 leaves 0.02 toward the next second.
    /// </summary>
    private float timeC;

    public override void OnStageStart()
    {
        // Each pass moves the first occupied player grid's role into the first empty keep grid, or
        // sells it when no keep grid is empty. The loop only ends once PlayerRoles.Count has
        // fallen to Level.
        while (Singleton<BattleCenter>.Instance.PlayerRoles.Count > Singleton<BattleCenter>.Instance.BattleData.Level) 
        {
            BaseGrid findBattle = null;
            BaseGrid findKeep = null;
            foreach (var grid in Singleton<BattleCenter>.Instance.GridCenter.PlayerGrids)
            {
                if (grid.Item != null)
                {
                    findBattle = grid;
                    break;
                }
            }
            foreach (var grid in Singleton<BattleCenter>.Instance.GridCenter.KeepGrids)
            {
                if (grid.Item == null)
                {
                    findKeep = grid;
                    break;
                }
            }
            if (findKeep != null)
            {
                findKeep.OnGridEnter(findBattle);
            }
            else 
            {
                Role role = (Role)findBattle.Item;
                findBattle.OnItemExit();
                Singleton<BattleCenter>.Instance.SellGrid(role);
            }
        }
        // Round length in seconds; the UI is sent this starting value before any tick.
        time = 45;
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_BATTLE_ATTACK_TIME, time);
        UIManager.CloseUI<RoleDetailUI>();
        UIManager.CloseUI<ShopUI>();
        Singleton<MsgManager>.Instance.SendMessage(MsgDefine.BATTLE_STATE_ENTER_ATTACK);

        timeC = 0;
        stageTime = 0;
    }

    public override void OnStageUpdate()
    {
        timeC += Time.deltaTime;
        if (stageTime < 1.25f)
        {
            stageTime += Time.deltaTime;
            if (stageTime >= 1.25f)
            {
                // Checked only at the end of the lead-in, so a player with no roles on the board
                // goes to the result without fighting.
                if (Singleton<BattleCenter>.Instance.PlayerRoles.Count <= 0)
                {
                    Singleton<BattleCenter>.Instance.ChangeBattleStage(eBattleStage.Result);
                    return;
                }
                foreach (var role in Singleton<BattleCenter>.Instance.PlayerRoles)
                {
                    role.SetState(eActionState.Move, Singleton<BattleCenter>.Instance.BattleDirection(role.Camp));
                    role.SkillGroup.OnBattleStart();
                }
                foreach (var role in Singleton<BattleCenter>.Instance.EnemyRoles)
                {
                    role.SetState(eActionState.Move, Singleton<BattleCenter>.Instance.BattleDirection(role.Camp));
                    role.SkillGroup.OnBattleStart();
                }
            }
        }
        // At most one second is counted per frame, so a frame longer than a second carries its
        // surplus into later frames.
        if (timeC >= 1)
        {
            timeC -= 1;
            time -= 1;
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.REFRESH_BATTLE_ATTACK_TIME, time);
            if (time <= 0)
            {
                Singleton<BattleCenter>.Instance.ChangeBattleStage(eBattleStage.Result);
                return;
            }
        }
    }

    public override void OnStageEnd()
    {

    }
}
