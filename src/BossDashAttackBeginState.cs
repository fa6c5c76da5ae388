/*
 * Entering this state plays the "DashAttackBegin" animation after the base OnEnter; leaving only
 * runs the base OnLeave.
 */
using UnityEngine;

public class BossDashAttackBeginState : CharacterStateRoot
{
    public BossDashAttackBeginState(){}

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "DashAttackBegin");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }

}
