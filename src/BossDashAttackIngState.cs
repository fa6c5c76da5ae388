/*
 * Entering this state plays the boss's "DashAttackIng" animation after base handling; leaving only
 * defers to the base.
 */
using UnityEngine;

public class BossDashAttackIngState : CharacterStateRoot
{
    public BossDashAttackIngState(){}

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "DashAttackIng");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }

}
