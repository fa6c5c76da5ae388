/*
 * Entering this state plays the boss's "Summon" animation after base handling; leaving only defers
 * to the base state.
 */
using UnityEngine;

public class BossSummonState : CharacterStateRoot
{
    public BossSummonState(){}

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Summon");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }

}
