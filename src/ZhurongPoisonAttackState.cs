/*
 * Plays the "PoisonAttack" clip on entry; ZhurongBehavior's animation trigger callback spawns the
 * arrow itself.
 */
using UnityEngine;
using LANVAREX;

public class ZhurongPoisonAttackState : CharacterStateRoot 
{
    public override void OnInitialize(CharacterBehavior _parent)
    {
        base.OnInitialize(_parent);
    }

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "PoisonAttack");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
