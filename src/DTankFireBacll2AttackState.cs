/*
 * On entry runs the base state setup, then plays the FireBall02 sprite animation; leaving only
 * defers to the base.
 */
using UnityEngine;

public class DTankFireBacll2AttackState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "FireBall02");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
