/*
 * FSM state for the boss's return after a dash: entering plays the DashAttackEndRevert clip, then
 * runs the base entry.
 */
using UnityEngine;

public class YupoDashAttackEndRevertState : CharacterStateRoot
{
    // 상태 진입
    public override void OnEnter(System.Action callback)
    {
        TK2DHelper.PlayAnimation(gameObject, "DashAttackEndRevert");
        base.OnEnter(callback);
    }

    // 상태 떠나기
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
