/*
 * On entry runs the base state setup, then plays the FireAttack sprite animation; leaving only
 * defers to the base.
 */
using UnityEngine;

public class DTankFireAttackState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "FireAttack");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
