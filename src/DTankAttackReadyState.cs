/*
 * On entry runs the base state setup, then plays the AttackReady sprite animation; leaving only
 * defers to the base.
 */
using UnityEngine;

public class DTankAttackReadyState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "AttackReady");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
