/*
 * FSM state for the energy ball attack: entering plays the EnergyBall clip on the character, then
 * runs the base entry.
 */
using UnityEngine;

public class YupoEnergyBallState : CharacterStateRoot
{
    // 상태 진입
    public override void OnEnter(System.Action callback)
    {
        TK2DHelper.PlayAnimation(character, "EnergyBall");
        base.OnEnter(callback);
    }

    // 상태 떠나기
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
