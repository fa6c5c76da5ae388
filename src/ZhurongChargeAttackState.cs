/*
 * Plays the "ChargeAttack" clip on entry. At initialization it copies the parent ZhurongBehavior's
 * chargeSoundDealy into SoundDealyTime, so its parent must be that boss type.
 */
using UnityEngine;
using LANVAREX;

public class ZhurongChargeAttackState : CharacterStateRoot
{
    public override void OnInitialize(CharacterBehavior _parent)
    {
        base.OnInitialize(_parent);
        SoundDealyTime = (parent as ZhurongBehavior).chargeSoundDealy;
    }

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "ChargeAttack");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
