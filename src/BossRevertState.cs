/*
 * Entering this state plays the boss's "Revert" animation after base handling; leaving only defers
 * to the base state.
 */
using UnityEngine;

public class BossRevertState : CharacterStateRoot
{
    public BossRevertState(){}

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        TK2DHelper.PlayAnimation(gameObject, "Revert");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }

}
