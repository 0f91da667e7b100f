/*
 * Settles the round on entry and shows the result panel with LastWin as read after BattleResult
 * has run. It then waits 2.5 seconds before calling NextTurnCheck once.
 */
using UnityEngine;

/// <summary>
/// 结算阶段
/// </summary>
public class ResultStage : BattleStage
{
    public override void OnStageStart()
    {
        time = 2.5f;
        Singleton<BattleCenter>.Instance.BattleResult();
        UIManager.OpenUI<RoundResultUI>().Setup(Singleton<BattleCenter>.Instance.BattleData.LastWin);
    }

    public override void OnStageUpdate()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                Singleton<BattleCenter>.Instance.NextTurnCheck();
            }
        }
    }

    public override void OnStageEnd()
    {

    }
}
