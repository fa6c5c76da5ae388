/*
 * On entry runs the base state setup, then plays the AttackFair sprite animation; leaving only
 * defers to the base.
 */
using UnityEngine;

public class DTankAttackFairState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "AttackFair");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
