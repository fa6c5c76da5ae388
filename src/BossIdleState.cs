/*
 * Entering this state plays the boss's "Idle" animation after base handling; leaving only defers
 * to the base state.
 */
using System;
using UnityEngine;

public class BossIdleState : CharacterStateRoot
{
    public BossIdleState(){}

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Idle");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
