using UnityEngine;

/// <summary>
/// FSM 상태에 따른 DoEvent 이벤트
/// </summary>
public class YupoBreastFireState : CharacterStateRoot
{
    // 상태 진입
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        // Entering this state plays the BreastFire clip, whose length also times the attack's
        // completion.
        TK2DHelper.PlayAnimation(character, "BreastFire");
    }

    // 상태 떠나기
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
