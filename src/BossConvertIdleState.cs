/*
 * Entering this state plays the boss's "ConvertIdle" animation after base handling; leaving only
 * defers to the base state.
 */
using UnityEngine;

public class BossConvertIdleState : CharacterStateRoot {
    public BossConvertIdleState(){}

    public override void OnEnter(System.Action callback) {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "ConvertIdle");
    }

    public override void OnLeave(System.Action callback) {
        base.OnLeave(callback);
    }
}
