/*
 * Plays the "Attack" clip whenever the boss enters its plain arrow attack state.
 */
using UnityEngine;
using LANVAREX;

public class ZhurongAttackState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "Attack");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
