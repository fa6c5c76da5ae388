/*
 * On entry runs the base state setup, then plays the LeftRun sprite animation; leaving only defers
 * to the base.
 */
using UnityEngine;

public class DTankLeftRunState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "LeftRun");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
