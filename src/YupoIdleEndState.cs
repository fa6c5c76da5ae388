/*
 * FSM state that plays the IdleEnd clip on entry, then runs the base entry.
 */
using UnityEngine;

public class YupoIdleEndState : CharacterStateRoot
{
    // 상태 진입
    public override void OnEnter(System.Action callback)
    {
        TK2DHelper.PlayAnimation(gameObject, "IdleEnd");
        base.OnEnter(callback);
    }

    // 상태 떠나기
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
