using UnityEngine;

/// <summary>
/// FSM 상태에 따른 DoEvent 이벤트
/// </summary>
public class YupoThrowEnergyBallState : CharacterStateRoot
{
    // 상태 진입
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        // Plays the throw clip after base entry; the clip name must match the sprite library.
        TK2DHelper.PlayAnimation(character, "ThrowEnergyBall");
    }

    // 상태 떠나기
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
